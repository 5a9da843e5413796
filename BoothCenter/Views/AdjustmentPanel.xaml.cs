/*
 * Code-behind for AdjustmentPanel that only loads its XAML layout and adds no behaviour of its
 * own.
 */
using CommonLib;
using System.Windows;
using System.Windows.Controls;

namespace BoothCenter.Views
{
    /// <summary>
    /// Interaction logic for AdjustmentPanel.xaml
    /// </summary>
    public partial class AdjustmentPanel : UserControl
    {
        public AdjustmentPanel()
        {
            InitializeComponent();
        }
    }
}
