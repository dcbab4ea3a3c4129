/*
 * Code-behind for the Block user control; its constructor only loads the XAML-defined content
 * through InitializeComponent, and it holds no other logic.
 */
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LoadingControl
{
    //Control.Block.xaml.cs
    namespace Control
    {
    /// <summary>
    /// Interaction logic for Block.xaml
    /// </summary>
    public partial class Block : UserControl
    {
        public Block()
        {
            InitializeComponent();
        }
    }
    }
}
