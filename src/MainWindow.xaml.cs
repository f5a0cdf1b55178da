/*
 * Main menu window whose handlers each open another window: the two buttons open SlideShow or
 * SlideShow2, and the two menu items open How or How2.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Kinect;
using Microsoft.Speech.AudioFormat;
using Microsoft.Speech.Recognition;

namespace PowerPointSlideShow
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void armvoiceButton_Click(object sender, RoutedEventArgs e)
        {
            // Each click creates a new instance, so repeated clicks open several independent
            // windows.
            SlideShow gesturePage = new SlideShow();
            gesturePage.Show();
        }
        

       
        private void armButton_Click(object sender, RoutedEventArgs e)
        {

           // Same pattern as the handler above, but with SlideShow2.
           SlideShow2 gesturePage2 = new SlideShow2();
           gesturePage2.Show();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Show returns immediately, so this menu stays usable alongside the opened window.
            How howPage = new How();
            howPage.Show();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            How2 how2Page = new How2();
            how2Page.Show();
        }

       
    }
}
