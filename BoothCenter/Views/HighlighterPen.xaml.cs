/*
 * Code-behind for HighlighterPen that loads its XAML and adds a bindable SelectedBrush dependency
 * property defaulting to yellow; that default is one brush object created in the metadata and
 * shared by every instance until set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoothCenter.Views
{
    /// <summary>
    /// HighlighterPen.xaml 的互動邏輯
    /// </summary>
    public partial class HighlighterPen : UserControl
    {
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(HighlighterPen), new PropertyMetadata(new SolidColorBrush(Colors.Yellow)));
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }
        public HighlighterPen()
        {
            InitializeComponent();
        }
    }
}
