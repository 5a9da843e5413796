/*
 * Code-behind for EraserPanel; the constructor only loads the XAML layout, and no other behaviour
 * is defined.
 */
using CommonLib;
using System.Windows;
using System.Windows.Controls;

namespace BoothCenter.Views
{
    /// <summary>
    /// EraserPanel.xaml 的互動邏輯
    /// </summary>
    public partial class EraserPanel : UserControl
    {
        public EraserPanel()
        {
            InitializeComponent();
        }      
    }
}
