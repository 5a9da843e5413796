using System.Windows;
using System.Windows.Controls;

namespace BoothLeft.Views
{
    /// <summary>
    /// GeneralSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class GeneralSetting : UserControl
    {
        public GeneralSetting()
        {
            // Loads the panel's XAML; child elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
