using System.Windows;

namespace BoothLeft.Views
{
    /// <summary>
    /// SettingsPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingsPage : Window
    {
        public SettingsPage()
        {
            // Builds the window from its XAML; touch its content only after this.
            InitializeComponent();
        }
    }
}
