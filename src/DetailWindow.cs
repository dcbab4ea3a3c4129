/*
 * Shows one entry's run time, time span, module name and message in a window that sits beside its
 * owner. The four string properties read and write the matching text boxes directly.
 */
using System;
using System.Windows;


namespace iCheck
{
    /// <summary>
    /// DetailWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DetailWindow : Window
    {
        public String ExcuteTime
        {
            get { return this.txtExcuteTime.Text; }
            set { this.txtExcuteTime.Text = value; }
        }

        public String TimeSpan
        {
            get { return this.txtTimeSpan.Text; }
            set { this.txtTimeSpan.Text = value; }
        }

        public String ModuleName
        {
            get{ return this.txtModuleName.Text; }
            set { this.txtModuleName.Text = value; }
        }

        public String DetailMessage
        {
            get { return this.txtMessage.Text; }
            set { this.txtMessage.Text = value; }
        }

        public DetailWindow()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Owner must be set before the window loads. The window opens 1 pixel past the owner's
            // right edge, level with its top.
            Window owner = this.Owner;
            this.Left = owner.Left + owner.ActualWidth + 1;
            this.Top = owner.Top;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            Window owner = this.Owner;
            double ownerRight = owner.Left + owner.ActualWidth + 40 ;

            // Snaps back when the left edge lies in (edge+1, edge+40]. An owner at 100 that is 500
            // wide has its edge at 600, so Left 620 snaps to 601. At exactly 601 the test fails,
            // so the new location does not snap again.
            if (ownerRight >= this.Left && (ownerRight - 39) < this.Left)
            {
                this.Left = owner.Left + owner.ActualWidth + 1;
                this.Top = owner.Top;
            }
        }
    }
}
