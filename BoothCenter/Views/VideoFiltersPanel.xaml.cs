/*
 * Code-behind for VideoFiltersPanel that only loads its XAML layout and adds no state or logic.
 */
using CommonLib;
using System.Windows;
using System.Windows.Controls;

namespace BoothCenter.Views
{
    /// <summary>
    /// VideoFiltersPanel.xaml 的互動邏輯
    /// </summary>
    public partial class VideoFiltersPanel : UserControl
    {
        public VideoFiltersPanel()
        {
            InitializeComponent();
        }
    }
}
