/*
 * Shows the uninstall progress window and removes the product. On load it localizes the text and
 * builds six checklist rows. When the executable sits in an allowed folder, it runs the removal
 * steps on a background thread. Each step highlights its row, waits briefly, calls an Installer
 * method and then shows the row's check mark. Because the worker is not the UI thread, every
 * change to a row goes through Dispatcher.Invoke. The worker reads the rows from the shared list
 * by index.
 */
using iCheck.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace iCheck
{
    /// <summary>
    /// UninstallWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UninstallWindow : Window
    {
        /// <summary>
        /// Rows are kept in step order. DeleteProduct reads indexes 0 to 5, so CreateCheckList must
        /// add all six before the worker starts.
        /// </summary>
        List<ucUninstallList> ucUninstallLists = new List<ucUninstallList>();
        public UninstallWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uninstall starts only when the executable's folder path contains IXRIRIA, ignoring
        /// case. Otherwise the user is told and the window closes.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            initLocalization();
            CreateCheckList();
            // Only the exact file name i-CHECK.exe is stripped; a renamed executable leaves its
            // file name in the path, and the check below then searches that too.
            string currentPath = Assembly.GetExecutingAssembly().Location.Replace("\\i-CHECK.exe","");
            if(currentPath.ToUpper().Contains("IXRIRIA"))
            {
                // The removal runs on its own thread so the window can keep drawing the row
                // updates that arrive through the dispatcher.
                Thread thd = new Thread(new ThreadStart(DeleteProduct));
                thd.Start();
            }
            else
            {
                MessageBox.Show(this, iCheck.Resources.ResourceManager.getLanguage("msgDeleteLocation", Setting.LanguageCode), "i-CHECK", MessageBoxButton.OK);
                Close();
            }
            return;
        }

        /// <summary>
        /// Builds six rows with localized labels and places row n in child n of the window's root
        /// Grid, for n from 1 to 6, which leaves child 0 for other content. If the content is not a
        /// Grid, nothing is added. Any exception is swallowed, leaving the list with however many
        /// rows were made; an empty list makes the first index in DeleteProduct throw, and its
        /// catch shows that message.
        /// </summary>
        private void CreateCheckList()
        {
            try
            {
                Grid grid = this.Content as Grid;
                if (grid != null)
                {
                    ucUninstallList ucUninstallList1 = new ucUninstallList();
                    ucUninstallList1.Name = "checkList_1";
                    ucUninstallList1.SetText = iCheck.Resources.ResourceManager.getLanguage("lblDeleteService", Setting.LanguageCode);
                    ucUninstallLists.Add(ucUninstallList1);
                    ucUninstallList ucUninstallList2 = new ucUninstallList();
                    ucUninstallList2.Name = "checkList_2";
                    ucUninstallList2.SetText = iCheck.Resources.ResourceManager.getLanguage("lblDeleteServiceFile", Setting.LanguageCode);
                    ucUninstallLists.Add(ucUninstallList2);
                    ucUninstallList ucUninstallList3 = new ucUninstallList();
                    ucUninstallList3.Name = "checkList_3";
                    ucUninstallList3.SetText = iCheck.Resources.ResourceManager.getLanguage("lblDeleteServiceWin", Setting.LanguageCode);
                    ucUninstallLists.Add(ucUninstallList3);
                    ucUninstallList ucUninstallList4 = new ucUninstallList();
                    ucUninstallList4.Name = "checkList_4";
                    ucUninstallList4.SetText = iCheck.Resources.ResourceManager.getLanguage("lblDeleteReg", Setting.LanguageCode);
                    ucUninstallLists.Add(ucUninstallList4);
                    ucUninstallList ucUninstallList5 = new ucUninstallList();
                    ucUninstallList5.Name = "checkList_5";
                    ucUninstallList5.SetText = iCheck.Resources.ResourceManager.getLanguage("lblDeleteFile", Setting.LanguageCode);
                    ucUninstallLists.Add(ucUninstallList5);
                    ucUninstallList ucUninstallList6 = new ucUninstallList();
                    ucUninstallList6.Name = "checkList_6";
                    ucUninstallList6.SetText = iCheck.Resources.ResourceManager.getLanguage("lblDeleteWin", Setting.LanguageCode);
                    ucUninstallLists.Add(ucUninstallList6);
                    (grid.Children[1] as Grid).Children.Add(ucUninstallList1);
                    (grid.Children[2] as Grid).Children.Add(ucUninstallList2);
                    (grid.Children[3] as Grid).Children.Add(ucUninstallList3);
                    (grid.Children[4] as Grid).Children.Add(ucUninstallList4);
                    (grid.Children[5] as Grid).Children.Add(ucUninstallList5);
                    (grid.Children[6] as Grid).Children.Add(ucUninstallList6);
                }
                return;
            }
            catch (Exception ex)
            {
                return;
            }
        }

        /// <summary>
        /// Runs the steps in a fixed order: stop the process, remove the service, its files and its
        /// registry entries, then the matrix registry, files and uninstall entry. Any exception
        /// stops the remaining steps and is shown to the user.
        /// </summary>
        private void DeleteProduct()
        {
            try
            {
                // kill process
                Installer.KillProcess();

                // remove service
                IsRunning(ucUninstallLists[0]);
                // The 300 ms pause comes after the highlight, so each row shows as running before
                // its Installer call starts.
                Thread.Sleep(300);
                Installer.UninstallService();
                this.Dispatcher.Invoke(new Action(() => {
                    // The window is visible while this runs, so copying its Visibility makes the
                    // row's check mark visible.
                    ucUninstallLists[0].check.Visibility = this.Visibility;
                }));

                // delete servie_file
                IsRunning(ucUninstallLists[1]);
                Thread.Sleep(300);
                Installer.UninstallServiceFile();
                this.Dispatcher.Invoke(new Action(() => {
                    ucUninstallLists[1].check.Visibility = this.Visibility;
                }));

                // remove service reg
                IsRunning(ucUninstallLists[2]);
                Thread.Sleep(300);
                Installer.RemoveUnInstallRegistryService();
                this.Dispatcher.Invoke(new Action(() => {
                    ucUninstallLists[2].check.Visibility = this.Visibility;
                }));

                // remove matrix reg
                IsRunning(ucUninstallLists[3]);
                Thread.Sleep(300);
                Installer.UnRegistryMatrix();
                this.Dispatcher.Invoke(new Action(() => {
                    ucUninstallLists[3].check.Visibility = this.Visibility;
                }));

                // delete matrix file
                IsRunning(ucUninstallLists[4]);
                Thread.Sleep(300);
                Installer.UninstallMatrixFile();
                this.Dispatcher.Invoke(new Action(() => {
                    ucUninstallLists[4].check.Visibility = this.Visibility;
                }));

                // remove matrix win reg
                IsRunning(ucUninstallLists[5]);
                Thread.Sleep(300);
                Installer.RemoveUnInstallRegistryMatrix();
                this.Dispatcher.Invoke(new Action(() => {
                    // The last step clears its own running flag because no later IsRunning call
                    // would; this leaves no row marked as running.
                    ucUninstallLists[5].IsRunning = false;
                    ucUninstallLists[5].check.Visibility = this.Visibility;
                }));
            }
            catch (Exception ex)
            {
                // An exception from any step skips the rest. Rows already checked stay checked,
                // and the message box is raised on the UI thread with the window as owner.
                this.Dispatcher.Invoke(new Action(() => MessageBox.Show(this, ex.Message, "i-CHECK", MessageBoxButton.OK)));
            }
        }

        /// <summary>
        /// Marks the given row as running and every other row as not running, each through its own
        /// Dispatcher.Invoke. A null item changes nothing, and exceptions are ignored.
        /// </summary>
        void IsRunning(ucUninstallList item)
        {
            try
            {
                if (item == null) return;
                this.Dispatcher.Invoke(new Action(() => {
                    item.IsRunning = true;
                }));

                for (int i = 0; i < ucUninstallLists.Count; i++)
                {
                    ucUninstallList ul = ucUninstallLists[i];
                    if (ul != item)
                    {
                        // Invoke waits for the UI thread, so the rows update one at a time before
                        // the loop moves on.
                        this.Dispatcher.Invoke(new Action(() => ul.IsRunning = false));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Japanese uses Meiryo UI and every other code uses Malgun Gothic; the title and list
        /// heading come from the resource lookup for the current code.
        /// </summary>
        void initLocalization()
        {
            if(Setting.LanguageCode == "jp")
                this.FontFamily = new FontFamily("Meiryo UI");
            else
                this.FontFamily = new FontFamily("Malgun Gothic");
            Title = iCheck.Resources.ResourceManager.getLanguage("lblDelete", Setting.LanguageCode);
            lblDeletList.Text = iCheck.Resources.ResourceManager.getLanguage("lblDeleteList", Setting.LanguageCode);
        }
    }

}
