/*
 * Code-behind for DisappearPen that loads its XAML layout and adds one bindable SelectedBrush
 * dependency property defaulting to magenta; unlike ColorsPanel's, it has no change callback, so
 * setting it triggers no code here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoothCenter.Views
{
    /// <summary>
    /// DisappearPen.xaml 的互動邏輯
    /// </summary>
    public partial class DisappearPen : UserControl
    {
        public DisappearPen()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(DisappearPen), new PropertyMetadata(new SolidColorBrush(Colors.Magenta)));
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }
    }
}
