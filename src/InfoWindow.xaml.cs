/*
 * Shows the information window: on load it sets a font and a localized title from the configured
 * language code, then shows the file version.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace iCheck
{
    /// <summary>
    /// InfoWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class InfoWindow : Window
    {
        public InfoWindow()
        {
            InitializeComponent();
        }

        // Window Load Event
        private void On_Loaded(object sender, RoutedEventArgs e)
        {
            initLocalization();

            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // FileVersion comes from the version resource of the file at the executing assembly's
            // location, not from the assembly version attribute.
            FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(thisExe.Location);
            txtVersion.Text = myFileVersionInfo.FileVersion;
        }

        private void initLocalization()
        {
            // 폰트지정
            if (Setting.LanguageCode == "jp")
                this.FontFamily = new FontFamily("Meiryo UI");
            else
                this.FontFamily = new FontFamily("Malgun Gothic");
            // Locale 지정
            Title = string.Format("i-CHECK {0}", iCheck.Resources.ResourceManager.getLanguage("lblInfo", Setting.LanguageCode));
        }
    }
}
