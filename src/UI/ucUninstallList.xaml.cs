/*
 * A list row with one text line and a fixed success icon; setting IsRunning makes the text
 * 14-point extra-bold and clearing it restores 12-point normal, with no animation and no fail
 * state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace iCheck.UI
{
    /// <summary>
    /// Interaction logic for ucUninstallList.xaml
    /// </summary>
    public partial class ucUninstallList : UserControl
    {
        public string SetText
        {
            set
            {
                fadingText.Text = value;
            }

            get
            {
                return fadingText.Text;
            }
        }

        bool _running = false;
        public bool IsRunning
        {
            set
            {
                _running = value;

                if (_running == false)
                {
                    DefaultTextStyle();
                }
                else
                {
                    EmphasisTextStyle();
                }
            }
            get
            {
                return _running;
            }
        }

        public ucUninstallList()
        {
            InitializeComponent();
            // Only one image is assigned here, always the success icon.
            check.Source = Util.BitmapToImageSource(Properties.Resources.icon_success);

            // Applies the normal style at construction without touching _running.
            DefaultTextStyle();
        }

        private void DefaultTextStyle()
        {
            fadingText.FontSize = 12;
            fadingText.FontWeight = FontWeights.Normal;
            fadingText.Padding = new Thickness(10, 0, 0, 0);
        }

        private void EmphasisTextStyle()
        {
            // Padding is set to the same value as in DefaultTextStyle, so only size and weight
            // change between the two states.
            fadingText.FontSize = 14;
            fadingText.FontWeight = FontWeights.ExtraBold;
            fadingText.Padding = new Thickness(10, 0, 0, 0);
        }
    }
}
