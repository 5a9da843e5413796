/*
 * Colour picker that publishes the chosen colour through two brush dependency properties and keeps
 * its radio buttons matching that colour. Clicking a preset copies the button's background into
 * both properties. The colour dialog instead paints and reveals the custom button and copies its
 * brush into both. Any change to SelectedBrush, whether from code or a binding, re-checks the
 * matching preset or the custom button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoothCenter.Views
{
    /// <summary>
    /// ColorsPanel.xaml 的互動邏輯
    /// </summary>
    public partial class ColorsPanel : UserControl
    {
        public ColorsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each change runs SelectedBrushEvent; CurrentBrush below is set alongside it but has no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(ColorsPanel), new PropertyMetadata(Brushes.Black, SelectedBrushEvent));
        public static readonly DependencyProperty CurrentBrushProperty = DependencyProperty.Register("CurrentBrush", typeof(Brush), typeof(ColorsPanel), new PropertyMetadata(Brushes.Black));
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }
        public static void SelectedBrushEvent(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            if (sender != null && sender is ColorsPanel)
            {
                if (arg.NewValue != null)
                {
                    Brush brush = arg.NewValue as Brush;
                    ColorsPanel panel = sender as ColorsPanel;
                    // While the custom button is checked, incoming brushes never move the
                    // selection back to a preset.
                    if (panel.ExternColor.IsChecked != true)
                    {
                        // A SolidColorBrush prints as #AARRGGBB, so opaque black gives "#FF000000"
                        // and checks blackRb; an unlisted colour such as "#FF123456" checks the
                        // custom button.
                        switch (brush.ToString())
                        {
                            case "#FF000000":
                                panel.blackRb.IsChecked = true;
                                break;
                            case "#FFFFFFFF":
                                panel.whiteRb.IsChecked = true;
                                break;
                            case "#FFFF0000":
                                panel.redRb.IsChecked = true;
                                break;
                            case "#FFFFFF00":
                                panel.yellowRb.IsChecked = true;
                                break;
                            case "#FF008000":
                                panel.greenRb.IsChecked = true;
                                break;
                            case "#FF0000FF":
                                panel.blueRb.IsChecked = true;
                                break;
                            case "#FFFF00FF":
                                panel.magentaRb.IsChecked = true;
                                break;
                            default:
                                panel.ExternColor.IsChecked = true;
                                break;
                        }
                    }
                }
            }
        }
        public Brush CurrentBrush
        {
            get { return (Brush)GetValue(CurrentBrushProperty); }
            set { SetValue(CurrentBrushProperty, value); }
        }
        /// <summary>
        /// Setting IsChecked in code does not raise Click, so the callback's selection changes
        /// never loop back here.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton button = sender as RadioButton;
            SelectedBrush = button.Background;
            CurrentBrush = button.Background;
        }
        private void PickColors_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
            {
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Drawing.Color color = cd.Color;
                    // Only red, green and blue are copied, so the picked colour is always fully
                    // opaque.
                    ExternColor.Background = new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
                    ExternColor.Visibility = Visibility.Visible;
                    AddColor.Visibility = Visibility.Collapsed;
                    // The callback runs during this set, before ExternColor is checked below, so
                    // if the custom button was unchecked, a pick equal to a preset first checks
                    // that preset.
                    SelectedBrush = ExternColor.Background;
                    CurrentBrush = ExternColor.Background;
                    ExternColor.IsChecked = true;
                }             
            }
        }
    }
}
