/*
 * Starts the application. It takes the language code from the first command-line argument, or from
 * the registry if there is none, then uses a named mutex so that only one instance runs. The first
 * instance shows the login dialog and opens the main window only when login returns true. A later
 * instance shows an already-running message instead. Shutdown runs in the finally block, so the
 * app ends once these dialogs close or an exception escapes.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace iCheck {
    /// <summary>
    ///     App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : Application {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if(e.Args.Length != 0)
                Setting.LanguageCode = e.Args[0];
            else
                Setting.LanguageCode = GetLanguageCode();

            try {
                string appName = "i-CHECK";
                string message = string.Empty;
                bool createdNew = true;

                // createdNew is false when another process already owns the mutex named i-CHECK;
                // this instance keeps the mutex until both dialogs have closed.
                using (var mutex = new Mutex(true, appName, out createdNew)) {
                    if (createdNew) {
                        if (new LoginWindow().ShowDialog() == true) {
                            new MainWindow().ShowDialog();
                        }
                    } else {
                        Process currentProcess = Process.GetCurrentProcess();
                        foreach (Process p in Process.GetProcessesByName(currentProcess.ProcessName)) {
                            if (p.Id != currentProcess.Id) {
                                message = iCheck.Resources.ResourceManager.getLanguage("msgAlreadyRun", Setting.LanguageCode);
                                MessageBox.Show(message, appName, MessageBoxButton.OK);
                                break;
                            }
                        }
                    }
                }
            } finally {
                Shutdown();
            }
        }

        private string GetLanguageCode()
        {
            string strCode = "";
            try
            {
                // Registry.GetValue returns the default ko when the value is missing but null when
                // the key is absent; ToString on null throws and lands in the catch, which also
                // yields ko.
                string strLang = Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\IXRIRIA\\iMATRIX", "LangiCHECK", "ko").ToString();
                if (!string.IsNullOrEmpty(strLang))
                    strCode = strLang;
                else
                    strCode = Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\IXRIRIA\\iMATRIX", "LanguageCode", "ko").ToString();
            }
            catch
            {
                strCode = "ko";
            }
            return strCode;
        }
    }
}
