/*
 * Handles buttons placed inside control templates in the style dictionary. One opens a log-file
 * dialog and writes the chosen path into the templated text box. The other starts a search on the
 * main window that is the button's DataContext.
 */
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace iCheck {
    public partial class CustomStyleResourceDictionary : ResourceDictionary {
        private void LogOpen(object sender, RoutedEventArgs e)
        {
            var control = ((Button)sender).TemplatedParent as FrameworkElement;

            string templateName = control.Name;

            var dialog = new OpenFileDialog();
            dialog.Title = Resources.ResourceManager.getLanguage("lblOpen", Setting.LanguageCode);
            dialog.DefaultExt = ".log";
            dialog.Filter = "Log File(*.log)|*.log";
            
            if (dialog.ShowDialog() == true)
            {
                // The templated control's name decides which LogOpenWindow field stores the path;
                // any other name only updates the text box, and the caret moves to the end so the
                // file name shows.
                switch(templateName)
                {
                    case "select_A":
                        LogOpenWindow.logfile_A = dialog.FileName;
                        break;

                    case "select_B":
                        LogOpenWindow.logfile_B = dialog.FileName;
                        break;
                }
                ((TextBox)((Button)sender).TemplatedParent).Text = dialog.FileName;
                ((TextBox)((Button)sender).TemplatedParent).Focus();
                ((TextBox)((Button)sender).TemplatedParent).CaretIndex = dialog.FileName.Length;
            }
        }

        private void LogSearch(object sender, RoutedEventArgs e) {
            string strKeyWord = string.Empty;

            if(((Button)sender).DataContext is MainWindow mw){
                // In client mode the txtSearch text goes to SearchText; otherwise the txtServerLog
                // text goes to ServerLogSearch. A DataContext that is not a MainWindow does
                // nothing.
                if(mw.IsClientMode)
                {
                    strKeyWord = mw.txtSearch.Text;
                    ((MainWindow)Window.GetWindow(((Button)sender))).SearchText(strKeyWord);
                }
                else
                {
                    strKeyWord = mw.txtServerLog.Text;
                    ((MainWindow)Window.GetWindow(((Button)sender))).ServerLogSearch(strKeyWord);
                }
            }
        }
    }
}
