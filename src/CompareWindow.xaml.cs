using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using iCheck.Resources;
using iCheck.Model;
using System.Threading;
using System.IO;
using iCheck.Properties;

namespace iCheck
{
    /// <summary>
    /// CompareWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CompareWindow : Window
    {
        SystemCheckHelper checkHelper;
        CheckResultArg checkArgs;
        public bool isViewAll = false;
        /// <summary>
        /// These are static, so they are shared by every CompareWindow. Both are read only after
        /// LogOpenWindow's dialog returns true.
        /// </summary>
        public static string logPath_A;
        public static string logPath_B;

        private IList<CheckTree> systemA = new List<CheckTree>();
        private IList<CheckTree> systemB = new List<CheckTree>();

        public CompareWindow()
        {
            InitializeComponent();
            checkHelper = new SystemCheckHelper();
            checkArgs = new CheckResultArg();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            initLocalization();
            (this.btnCheck.Template.FindName("Check", btnCheck) as System.Windows.Controls.Image).Source = Util.BitmapToImageSource(Properties.Resources.Checkbox_off);
        }

        /// <summary>
        /// ContentRendered fires after the first render, so the window is already visible before
        /// the modal file picker opens. The "filter" style expands only the items that CheckLogRead
        /// and CompareElement marked with isExpanded.
        /// </summary>
        private void OnRender(object sender, EventArgs e)
        {
            this.System_Tree_A.ItemContainerStyle = (Style)this.FindResource("filter");
            this.System_Tree_B.ItemContainerStyle = (Style)this.FindResource("filter");

            Thread.Sleep(100);

            LogOpenWindow logOpenWindow = new LogOpenWindow();
            logOpenWindow.Owner = this;
            if ((bool)logOpenWindow.ShowDialog())
            {
                log_Compare(CompareWindow.logPath_A, CompareWindow.logPath_B);
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var obj = (Button)sender;

                switch (obj.Name)
                {
                    case "btnOpen":
                        LogOpenWindow logOpenWindow = new LogOpenWindow();
                        logOpenWindow.Owner = this;
                        if ((bool)logOpenWindow.ShowDialog())
                        {
                            log_Compare(CompareWindow.logPath_A, CompareWindow.logPath_B);
                        }
                        break;
                    case "btnCheck":
                        // When isViewAll is true, the noFilter style expands every item of each
                        // TreeView. Each click swaps the style on both trees and the checkbox icon
                        // together, so they stay in step.
                        if (isViewAll)
                        {
                            System_Tree_A.ItemContainerStyle = (Style)this.FindResource("filter");
                            System_Tree_B.ItemContainerStyle = (Style)this.FindResource("filter");
                            (this.btnCheck.Template.FindName("Check", btnCheck) as System.Windows.Controls.Image).Source = Util.BitmapToImageSource(Properties.Resources.Checkbox_off);
                            isViewAll = false;
                        }
                        else
                        {
                            System_Tree_A.ItemContainerStyle = (Style)this.FindResource("noFilter");
                            System_Tree_B.ItemContainerStyle = (Style)this.FindResource("noFilter");
                            (this.btnCheck.Template.FindName("Check", btnCheck) as System.Windows.Controls.Image).Source = Util.BitmapToImageSource(Properties.Resources.Checkbox_on);
                            isViewAll = true;
                        }
                        break;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// The steps run in order, and a failure is shown to the user. If reading fileB fails,
        /// file_A already shows the new name while both trees keep their earlier items.
        /// </summary>
        private void log_Compare(string fileA, string fileB)
        {
            try
            {
                List<CheckTree> listA = checkHelper.CheckLogRead(fileA);
                // CheckLogRead returns null for a file it cannot read or parse.
                if (listA == null) throw new InvalidDataException(fileA);
                file_A.Text = Path.GetFileNameWithoutExtension(fileA);

                List<CheckTree> listB = checkHelper.CheckLogRead(fileB);
                if (listB == null) throw new InvalidDataException(fileB);
                file_B.Text = Path.GetFileNameWithoutExtension(fileB);

                // This runs on both lists before they are bound, so whatever it sets on the
                // elements is already in place when the trees first render.
                checkHelper.CompareElement(listA, listB);

                systemA = listA;
                systemB = listB;

                this.System_Tree_A.ItemsSource = systemA;
                this.System_Tree_B.ItemsSource = systemB;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "i-CHECK", MessageBoxButton.OK);
                return;
            }
        }

        private void initLocalization()
        {
            if (Setting.LanguageCode == "jp") this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
            else this.FontFamily = new System.Windows.Media.FontFamily("Malgun Gothic");

            this.Title = ResourceManager.getLanguage("lblEnvCompare", Setting.LanguageCode);
            this.btnOpen.Content = ResourceManager.getLanguage("lblOpen", Setting.LanguageCode);
            this.btnCheck.Content = ResourceManager.getLanguage("lblViewAll", Setting.LanguageCode);
        }
    }
}
