/*
 * A small modal dialog for picking two log paths to compare. On load it localizes its text and
 * fills both text boxes from CompareWindow's static paths. Compare writes the boxes back to those
 * statics and closes with DialogResult true; Close leaves the statics unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace iCheck
{
    /// <summary>
    /// Interaction logic for LogOpenWindow.xaml
    /// </summary>
    public partial class LogOpenWindow : Window
    {
        /// <summary>
        /// Static paths of the logs last chosen in the file dialog, which also puts them in the
        /// text boxes; they outlive this window.
        /// </summary>
        public static string logfile_A = null;
        public static string logfile_B = null;

        public LogOpenWindow()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            this.initLocalization();
            this.select_A.Text = CompareWindow.logPath_A;
            if (!string.IsNullOrEmpty(CompareWindow.logPath_A))
            {
                // Focus on A is deferred to Background priority, so it runs after the immediate
                // focus on B below. When both paths are set, A ends up focused with its caret
                // after the last character.
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Background,
                    new Action(() => {
                        this.select_A.Focus();
                        this.select_A.CaretIndex = CompareWindow.logPath_A.Length;
                    })
                    );
            }
            this.select_B.Text = CompareWindow.logPath_B;
            if (!string.IsNullOrEmpty(CompareWindow.logPath_B))
            {
                this.select_B.Focus();
                this.select_B.CaretIndex = CompareWindow.logPath_B.Length;
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;

                // Dispatch is by control name. A sender that is not a Button makes this throw, and
                // the catch drops the click.
                switch (button.Name)
                {
                    case "btnCompare":
                        {
                            // The text boxes hold both the chosen and the typed paths.
                            CompareWindow.logPath_A = this.select_A.Text;
                            CompareWindow.logPath_B = this.select_B.Text;
                            // Setting DialogResult closes the window, but only when it was shown
                            // with ShowDialog; otherwise it throws and the catch leaves the window
                            // open.
                            this.DialogResult = true;
                        }
                        break;
                    case "btnClose":
                        {
                            this.Close();
                        }
                        break;
                }
            }
            catch
            { }

        }

        private void initLocalization()
        {
            // Only the code "jp" selects the Japanese font; every other code, including an unknown
            // one, gets the Korean font.
            if (Setting.LanguageCode == "jp")
                this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
            else
                this.FontFamily = new System.Windows.Media.FontFamily("Malgun Gothic");

            this.Title = iCheck.Resources.ResourceManager.getLanguage("lblLogSelect", Setting.LanguageCode);
            this.lblFirstLog.Text = iCheck.Resources.ResourceManager.getLanguage("lblLogFirst", Setting.LanguageCode);
            this.lblSecondLog.Text = iCheck.Resources.ResourceManager.getLanguage("lblLogSecond", Setting.LanguageCode);
            this.btnCompare.Content = iCheck.Resources.ResourceManager.getLanguage("lblCompare", Setting.LanguageCode);
            this.btnClose.Content = iCheck.Resources.ResourceManager.getLanguage("lblClose", Setting.LanguageCode);
        }
    }
}
