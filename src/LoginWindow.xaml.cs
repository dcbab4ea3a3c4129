/*
 * Login dialog that picks the UI language and checks a password before the caller continues. On
 * load the combo box is set from Setting.LanguageCode. Changing the selection writes the code back
 * into Setting.LanguageCode, and each layout pass re-reads the button and prompt text in that
 * language. A matching password sets DialogResult to true, which closes the dialog; a wrong one
 * shows a localized message and leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using iCheck.Resources;
using iCheck.Properties;

namespace iCheck
{
    /// <summary>
    /// LoginWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginWindow : Window
    {
        const string PASSWORD = "<password>";

        public LoginWindow()
        {
            InitializeComponent();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        }

        private void On_Loaded(object sender, RoutedEventArgs e)
        {
            // Any code other than ko or jp selects index 1. Setting SelectedIndex can raise
            // SelectionChanged, so langSelect_SelectionChanged may rewrite Setting.LanguageCode.
            switch (Setting.LanguageCode)
            {
                case "ko":
                    this.langSelect.SelectedIndex = 0;
                    break;
                case "jp":
                    this.langSelect.SelectedIndex = 2;
                    // Only the jp case changes the window font here, and the font is not changed
                    // back if another language is picked later.
                    this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
                    break;
                default:
                    this.langSelect.SelectedIndex = 1;
                    break;
            }
            this.txtPassword.Focus();
        }

        private void btnConfrim_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is an exact, case-sensitive string match.
            if (this.txtPassword.Password == PASSWORD)
            {
                this.DialogResult = true;
            }
            else
            {
                MessageBox.Show(ResourceManager.getLanguage("msgLoginErr", Setting.LanguageCode), "i-CHECK", MessageBoxButton.OK);
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Caps Lock is checked on each key press in the password box. The tooltip is created
            // once and stays until a key press with Caps Lock off removes it.
            if ((Keyboard.GetKeyStates(Key.CapsLock) & KeyStates.Toggled) == KeyStates.Toggled)
            {
                if (this.txtPassword.ToolTip == null)
                {
                    ToolTip tooltip = new ToolTip();

                    if (Setting.LanguageCode == "jp") tooltip.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");

                    tooltip.Content = ResourceManager.getLanguage("msgCapsLock", Setting.LanguageCode);
                    tooltip.PlacementTarget = sender as UIElement;
                    tooltip.Placement = PlacementMode.Bottom;

                    this.txtPassword.ToolTip = tooltip;
                    tooltip.IsOpen = true;
                }
            }
            else
            {
                // ToolTip holds either null or the ToolTip built above, and it is closed before
                // removal so its popup does not stay on screen.
                ToolTip caps = this.txtPassword.ToolTip as ToolTip;
                if (caps != null) { caps.IsOpen = false; }
                this.txtPassword.ToolTip = null;
            }
        }

        private void langSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (this.langSelect.SelectedIndex)
            {
                case (int)LanguageCode.Language.Ko:
                    Setting.LanguageCode = "ko";
                    break;
                case (int)LanguageCode.Language.En:
                // default shares the En branch, so any index that is neither Ko nor Jp yields
                // "en".
                default:
                    Setting.LanguageCode = "en";
                    break;
                case (int)LanguageCode.Language.Jp:
                    Setting.LanguageCode = "jp";
                    break;
            }
        }

        /// <summary>
        /// LayoutUpdated fires on many layout passes, so a language change in the combo box shows
        /// up in the button and prompt text without further code. The prompt TextBlock is looked up
        /// in the password box's template.
        /// </summary>
        private void Window_LayoutUpdated(object sender, EventArgs e)
        {
            this.btnConfrim.Content = ResourceManager.getLanguage("lblLogin", Setting.LanguageCode);
            (this.txtPassword.Template.FindName("txtPrompt", txtPassword) as TextBlock).Text = ResourceManager.getLanguage("lblPassword", Setting.LanguageCode);
        }
    }
}
