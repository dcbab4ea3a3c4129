/*
 * A check-list row showing one text line and a success or fail icon; setting IsRunning switches
 * the text between a steady normal style and a bold one that pulses its opacity, and IsResult
 * picks which icon is visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace iCheck.UI
{
    /// <summary>
    /// Interaction logic for ucCheckList.xaml
    /// </summary>
    public partial class ucCheckList : UserControl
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

        bool _result = false;
        public bool IsResult
        {
            set
            {
                _result = value;

                if (_result == true )
                {
                    success.Visibility = Visibility.Visible;
                    fail.Visibility = Visibility.Collapsed;
                }
                else
                {
                    success.Visibility = Visibility.Collapsed;
                    fail.Visibility = Visibility.Visible;
                }
            }
            get
            {
                return _result;
            }
        }

        public ucCheckList()
        {
            InitializeComponent();
            // Both icon images are set once here; IsResult only toggles their visibility.
            success.Source = Util.BitmapToImageSource(Properties.Resources.icon_success);
            fail.Source = Util.BitmapToImageSource(Properties.Resources.icon_fail);

            // Starts in the non-running style without going through the IsRunning setter, so
            // _running stays false.
            DefaultTextStyle();
        }

        private void DefaultTextStyle()
        {
            fadingText.FontSize = 12;
            fadingText.FontWeight = FontWeights.Normal;
            fadingText.Padding = new Thickness(10, 0, 0, 0);

            // A From=1 To=1 animation replaces the running pulse, so the opacity ends at 1 instead
            // of being left wherever the fade stood; without it the blinking would go on after
            // IsRunning turns false.
            DoubleAnimation animation = new DoubleAnimation
            {
                From = 1,
                To = 1
            };

            fadingText.BeginAnimation(OpacityProperty, animation);

        }

        private void EmphasisTextStyle()
        {
            fadingText.FontSize = 12;
            fadingText.FontWeight = FontWeights.Bold;
            fadingText.Padding = new Thickness(10, 0, 0, 0);

            // Opacity goes from 1 to 0 over one second and back again, forever, until
            // DefaultTextStyle replaces the animation.
            DoubleAnimation animation = new DoubleAnimation()
            {
                From = 1,
                To = 0,
                Duration = new Duration(System.TimeSpan.FromSeconds(1)),
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            };

            fadingText.BeginAnimation(OpacityProperty, animation);
        }
    }
}
