/*
 * Runs eight environment checks one after another, shows each outcome in its own checklist row,
 * and then lets the user save a log. On load the window localizes its text and builds the eight
 * rows into MATRIXCheckLists. Only then does it start a worker thread running SystemCheck, which
 * reads that list. The worker reaches the UI only through Dispatcher.Invoke: it marks the current
 * row running, runs the matching SystemCheckHelper check and writes the result back. When the
 * worker ends it enables btnSave, and log_Save asks the helper for the log text and writes it to a
 * file the user picks.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using iCheck.Resources;
using System.Threading;
using System.Windows.Media;
using Microsoft.Win32;
using iCheck.UI;
using iCheck.Properties;

namespace iCheck
{
    /// <summary>
    /// CheckWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CheckWindow : Window
    {
        /// <summary>
        /// Each row's position is the index that SystemCheck's switch maps to a check, so index 0
        /// is the OS check and index 7 the service check.
        /// </summary>
        private List<ucCheckList> MATRIXCheckLists = new List<ucCheckList>();
        SystemCheckHelper checkHelper;

        public CheckWindow()
        {
            InitializeComponent();
            checkHelper = new SystemCheckHelper();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            this.initLocalization();
            // The list must be filled before the thread starts, because SystemCheck reads
            // MATRIXCheckLists from that other thread.
            this.CreateCheckList();

            // SystemCheck runs off the UI thread, so the window keeps responding during the checks
            // and their 300 ms pauses.
            Thread thread = new Thread(new ThreadStart(this.SystemCheck));
            thread.Start();
        }

        private void CreateCheckList()
        {
            Grid mainGrid = null;

            try
            {
                // If the content is not a Grid, no rows are created, the worker's loop runs zero
                // times, and the worker only enables btnSave.
                mainGrid = this.Content as Grid;

                if (mainGrid != null)
                {
                    ucCheckList checklist_1 = new ucCheckList();
                    ucCheckList checklist_2 = new ucCheckList();
                    ucCheckList checklist_3 = new ucCheckList();
                    ucCheckList checklist_4 = new ucCheckList();
                    ucCheckList checklist_5 = new ucCheckList();
                    ucCheckList checklist_6 = new ucCheckList();
                    ucCheckList checklist_7 = new ucCheckList();
                    ucCheckList checklist_8 = new ucCheckList();

                    checklist_1.SetText = ResourceManager.getLanguage("lblDiagnosticsSystem", Setting.LanguageCode);
                    checklist_2.SetText = ResourceManager.getLanguage("lblDiagnosticsUAC", Setting.LanguageCode);
                    checklist_3.SetText = ResourceManager.getLanguage("lblDiagnosticsADODB", Setting.LanguageCode);
                    checklist_4.SetText = ResourceManager.getLanguage("lblDiagnosticsEXCEL", Setting.LanguageCode);
                    checklist_5.SetText = ResourceManager.getLanguage("lblDiagnosticsDLL", Setting.LanguageCode);
                    checklist_6.SetText = ResourceManager.getLanguage("lblDiagnosticsVBA", Setting.LanguageCode);
                    checklist_7.SetText = ResourceManager.getLanguage("lblDiagnosticsBasic", Setting.LanguageCode);
                    checklist_8.SetText = ResourceManager.getLanguage("lblDiagnosticsMXService", Setting.LanguageCode);

                    // Rows go into the list before they are placed in the layout. If a child
                    // lookup below is not a Grid and throws, the list still holds all eight rows
                    // and the checks still run. Child 0 of the main grid gets no row; rows go into
                    // children 1 to 8.
                    MATRIXCheckLists.Add(checklist_1);
                    MATRIXCheckLists.Add(checklist_2);
                    MATRIXCheckLists.Add(checklist_3);
                    MATRIXCheckLists.Add(checklist_4);
                    MATRIXCheckLists.Add(checklist_5);
                    MATRIXCheckLists.Add(checklist_6);
                    MATRIXCheckLists.Add(checklist_7);
                    MATRIXCheckLists.Add(checklist_8);

                    (mainGrid.Children[1] as Grid).Children.Add(checklist_1);
                    (mainGrid.Children[2] as Grid).Children.Add(checklist_2);
                    (mainGrid.Children[3] as Grid).Children.Add(checklist_3);
                    (mainGrid.Children[4] as Grid).Children.Add(checklist_4);
                    (mainGrid.Children[5] as Grid).Children.Add(checklist_5);
                    (mainGrid.Children[6] as Grid).Children.Add(checklist_6);
                    (mainGrid.Children[7] as Grid).Children.Add(checklist_7);
                    (mainGrid.Children[8] as Grid).Children.Add(checklist_8);
                }
            }
            catch
            {
                // Any failure is swallowed, and rows already added stay in the list.
                return;
            }
        }

        private void SystemCheck()
        {
            ucCheckList check = null;
            bool result = false;

            try
            {
                for (int count = 0; count < MATRIXCheckLists.Count; count++)
                {
                    check = MATRIXCheckLists[count];
                    // Marks this row running and clears the others before its check starts.
                    this.IsRunning(check);

                    switch (count)
                    {
                        case 0:
                            result = checkHelper.CheckOS("CheckOS");
                            break;
                        case 1:
                            result = checkHelper.CheckUAC("CheckUAC");
                            break;
                        case 2:
                            result = checkHelper.CheckADODB("CheckADODB");
                            break;
                        case 3:
                            result = checkHelper.CheckEXCEL("CheckEXCEL");
                            break;
                        case 4:
                            result = checkHelper.CheckDLL("CheckDLL");
                            break;
                        case 5:
                            result = checkHelper.CheckVBA("CheckVBA");
                            break;
                        case 6:
                            result = checkHelper.CheckREG("CheckREG");
                            break;
                        case 7:
                            result = checkHelper.CheckSERVICE("CheckSERVICE");
                            break;
                    }
                    // The pause holds each row in its running state for at least 300 ms before its
                    // result appears.
                    Thread.Sleep(300);
                    
                    // Invoke is synchronous, so the lambda reads count and result before the loop
                    // moves on, and the shared loop variable still holds this row's index. Only
                    // the last row (count 7) is switched off here, because IsRunning switches off
                    // the other rows when the next row starts.
                    this.Dispatcher.Invoke(new Action(() => {
                        if (count == 7) MATRIXCheckLists[count].IsRunning = false;
                        if (result) check.IsResult = true;
                        else check.IsResult = false;
                    }));
                }
            }
            catch
            {
                // An exception ends the remaining checks, and the finally block still enables
                // btnSave.
                return;
            }
            finally
            {
                this.Dispatcher.Invoke(new Action(() => {
                    this.btnSave.IsEnabled = true;
                }));
            }
        }

        private void IsRunning(ucCheckList item)
        {
            try
            {
                // Every UI change below goes through the dispatcher, because this method is called
                // from the worker thread.
                if (item == null) return;

                this.Dispatcher.Invoke(new Action(() => {
                    item.IsRunning = true;
                }));

                // The loop stops at Count - 1, so it never touches the last row. With eight rows
                // it visits indices 0 to 6, and index 7 is cleared in SystemCheck after its check.
                for (int i = 0; i < this.MATRIXCheckLists.Count - 1; i++)
                {
                    ucCheckList other = MATRIXCheckLists[i];
                    if (other != item)
                    {
                        // other is declared inside the loop body, so each lambda captures its own
                        // row.
                        this.Dispatcher.Invoke(new Action(() => other.IsRunning = false));
                    }
                }
            }
            catch
            {
                return;
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button throws here, and the catch below swallows it.
                var obj = (Button)sender;

                switch (obj.Name)
                {
                    case "btnSave":
                        log_Save();
                        break;
                    case "btnClose":
                        this.Close();
                        break;
                }
            }
            catch
            {
                return;
            }
        }

        private void log_Save()
        {
            string result = null;
            // The log text is built before the dialog is shown, even if the user then cancels.
            result = checkHelper.CheckLogWrite();

            SaveFileDialog oDialog = new SaveFileDialog();
            oDialog.Title = ResourceManager.getLanguage("lblSave", Setting.LanguageCode);
            oDialog.DefaultExt = ".log";
            oDialog.Filter = "Log File(*.log)|*.log";
            // The default name is the Windows user name followed by _SYSTEM_CHECK, and DefaultExt
            // adds .log when the user types no extension.
            oDialog.FileName = string.Format(@"{0}_SYSTEM_CHECK", Environment.UserName);

            // ShowDialog returns a nullable bool, and only true (the user confirmed) leads to a
            // write. WriteAllText replaces any existing file.
            if ((bool)oDialog.ShowDialog()) File.WriteAllText(oDialog.FileName, result);
        }

        private void initLocalization()
        {
            // Japanese gets Meiryo UI, and every other language code falls back to Malgun Gothic.
            if (Setting.LanguageCode == "jp") this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
            else this.FontFamily = new System.Windows.Media.FontFamily("Malgun Gothic");

            this.Title = ResourceManager.getLanguage("lblEnvDiagnostics", Setting.LanguageCode);
            this.DiagnosticsList.Text = ResourceManager.getLanguage("lblDiagnosticsList", Setting.LanguageCode);
            this.btnSave.Content = ResourceManager.getLanguage("lblSave", Setting.LanguageCode);
            this.btnClose.Content = ResourceManager.getLanguage("lblClose", Setting.LanguageCode);
        }
    }
}
