using System.Windows;

namespace BoothLeft.Views
{
    /// <summary>
    /// AboutPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AboutPage : Window
    {
        public AboutPage()
        {
            // Loads the window's XAML; code reading its content must come after this call.
            InitializeComponent();
        }
    }
}
