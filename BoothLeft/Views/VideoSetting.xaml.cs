using System.Windows;
using System.Windows.Controls;

namespace BoothLeft.Views
{
    /// <summary>
    /// VideoSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class VideoSetting : UserControl
    {
        public VideoSetting()
        {
            // Loads the video panel's XAML; its child elements exist only after this call.
            InitializeComponent();
        }
    }
}
