/*
 * Code-behind for RectangleTool that loads its XAML and exposes a bindable SelectedBrush
 * dependency property defaulting to black; values set from outside are only stored, since no
 * change callback is registered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoothCenter.Views
{
    /// <summary>
    /// RectangleTool.xaml 的互動邏輯
    /// </summary>
    public partial class RectangleTool : UserControl
    {
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(RectangleTool), new PropertyMetadata(new SolidColorBrush(Colors.Black)));
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }
        public RectangleTool()
        {
            InitializeComponent();
        }
    }
}
