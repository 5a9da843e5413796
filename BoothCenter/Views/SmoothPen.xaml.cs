/*
 * Code-behind for SmoothPen that loads its XAML and adds a SelectedBrush dependency property
 * defaulting to red, following the same pattern as the other pen and tool controls, with no change
 * callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoothCenter.Views
{
    /// <summary>
    /// SmoothPen.xaml 的互動邏輯
    /// </summary>
    public partial class SmoothPen : UserControl
    {
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(SmoothPen), new PropertyMetadata(new SolidColorBrush(Colors.Red)));
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }
        public SmoothPen()
        {
            InitializeComponent();
        }
    }
}
