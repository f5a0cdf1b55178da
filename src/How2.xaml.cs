/*
 * Code-behind for a window whose constructor only loads its XAML-defined layout.
 */
using Microsoft.Kinect;
using System.Windows;
using System.Windows.Controls;


namespace PowerPointSlideShow
{
    public partial class How2 : Window
    {
        public How2()
        {
            InitializeComponent();
        }
    }
}
