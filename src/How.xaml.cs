using System.Windows;

namespace PowerPointSlideShow
{
    public partial class How : Window
    {
        /// <summary>
        /// Only loads the layout; the swipes and voice commands are told in How.xaml.
        /// </summary>
        public How()
        {
            InitializeComponent();
        }
    }
}
