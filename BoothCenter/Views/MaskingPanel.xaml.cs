/*
 * Code-behind for MaskingPanel that only loads its XAML layout and defines no further behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace BoothCenter.Views
{
    /// <summary>
    /// MaskingPanel.xaml 的互動邏輯
    /// </summary>
    public partial class MaskingPanel : UserControl
    {
        public MaskingPanel()
        {
            InitializeComponent();
        }
    }
}
