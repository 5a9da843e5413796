using Prism.Events;
using System.Windows;
using System.Windows.Controls;

namespace BoothLeft.Views
{
    /// <summary>
    /// BoothLeftMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BoothLeftMenu : UserControl
    {
        public BoothLeftMenu()
        {
            // Assigns the named toggle and minimize fields, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
