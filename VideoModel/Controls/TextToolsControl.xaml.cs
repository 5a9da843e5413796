/*
 * Toolbar that edits a TextBox's font family, size, color, bold, italic and underline. The
 * two-argument constructor fills the family and size lists, copies the box's current settings into
 * the selectors, and only then hooks the change handlers, so the initial sync does not write back
 * into the box. Each handler applies one setting directly to the box. The close button removes
 * every adorner on the adorned element; when StrokeTextAdroner hosts the toolbar, that includes
 * the toolbar itself.
 */
using CommonLib.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VideoModel.Controls
{
    /// <summary>
    /// TextToolsControl.xaml 的交互逻辑
    /// </summary>
    public partial class TextToolsControl : UserControl
    {
        /// <summary>
        /// 字体集合
        /// </summary>
        public List<FontFamily> FamilyCollection { get; } = new List<FontFamily>(Fonts.SystemFontFamilies);
        /// <summary>
        /// 字体大小集合
        /// </summary>
        public List<double> FontSizeCollection { get; } = new List<double>();
        /// <summary>
        /// 输入框
        /// </summary>
        TextBox InputBox;
        UIElement AdornedElement;
        /// <summary>
        /// Only builds the XAML controls; the lists stay empty and no box or handlers are
        /// connected.
        /// </summary>
        public TextToolsControl()
        {
            InitializeComponent();
            
        }
        public TextToolsControl(UIElement adornedElement, UIElement element)
        {
            InitializeComponent();
            SetFontSizes();
            Familys.ItemsSource = FamilyCollection;
            Sizes.ItemsSource = FontSizeCollection;

            AdornedElement = adornedElement;

            // If the element is not a TextBox, this yields null and the sync below throws.
            InputBox = element as TextBox;

            // Must run before the handlers are attached, otherwise each selection set during the
            // sync would be applied back to the box.
            SyncCurrentParameters();

            Familys.SelectionChanged += Familys_SelectionChanged;
            Sizes.SelectionChanged += Sizes_SelectionChanged;
            Colors.SelectionChanged += Colors_SelectionChanged;

            SetBold.Checked += SetBold_Checked;
            SetBold.Unchecked += SetBold_Unchecked;

            SetTilted.Checked += SetTilted_Checked;
            SetTilted.Unchecked += SetTilted_Unchecked;

            SetUnderline.Checked += SetUnderline_Checked;
            SetUnderline.Unchecked += SetUnderline_Unchecked;

            SetClose.Click += SetClose_Click;
        }

        private void SetClose_Click(object sender, RoutedEventArgs e)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(AdornedElement);
            var layerChildren = layer.GetAdorners(AdornedElement);
            if (layerChildren != null)
            {
                foreach (var child in layerChildren)
                {
                    layer.Remove(child);
                }
            }
        }

        private void SetUnderline_Unchecked(object sender, RoutedEventArgs e)
        {
            InputBox.TextDecorations = null;
        }

        private void SetUnderline_Checked(object sender, RoutedEventArgs e)
        {
            InputBox.TextDecorations = TextDecorations.Underline;
        }

        private void SetTilted_Unchecked(object sender, RoutedEventArgs e)
        {
            InputBox.FontStyle = FontStyles.Normal;
        }

        private void SetTilted_Checked(object sender, RoutedEventArgs e)
        {
            InputBox.FontStyle = FontStyles.Italic;
        }

        private void SetBold_Unchecked(object sender, RoutedEventArgs e)
        {
            InputBox.FontWeight = FontWeights.Normal;
        }

        private void SetBold_Checked(object sender, RoutedEventArgs e)
        {
            InputBox.FontWeight = FontWeights.Bold;
        }

        /// <summary>
        /// 颜色选择改变
        /// </summary>
        private void Colors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Colors here is the toolbar's combo box, not the media Colors class. Each item's
            // Content must be a color string that BrushConverter can parse, such as #FFFF0000.
            InputBox.Foreground = new BrushConverter().ConvertFromString((Colors.SelectedItem as ComboBoxItem).Content.ToString()) as SolidColorBrush;
        }
        /// <summary>
        /// 字体尺寸改变
        /// </summary>
        private void Sizes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item is one of the whole-number sizes from SetFontSizes.
            InputBox.FontSize = Convert.ToDouble(Sizes.SelectedItem);
        }
        /// <summary>
        /// 字体改变
        /// </summary>
        private void Familys_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InputBox.FontFamily = Familys.SelectedItem as FontFamily;
        }
        /// <summary>
        /// 设置字体尺寸集合
        /// </summary>
        void SetFontSizes()
        {
            // 65 sizes, from 8 to 72 inclusive.
            for (int i = 8; i <= 72; i++)
            {
                FontSizeCollection.Add(i);
            }
        }
        /// <summary>
        /// 帮定同步当前输入框的设置
        /// </summary>
        private void SyncCurrentParameters()
        {
            Familys.SelectedItem = InputBox.FontFamily;
            // Selection matches by value, so a box size that is fractional or outside 8 to 72
            // leaves no size selected. The default of 36 matches.
            Sizes.SelectedItem = InputBox.FontSize;

            // A solid brush converts to its ARGB string, for example #FFFF0000 for the default
            // red, which is compared case-insensitively with each item's text. If no item matches,
            // the color selection is left as it was.
            var colorText = new BrushConverter().ConvertToString(InputBox.Foreground);
            foreach (ComboBoxItem child in Colors.Items)
            {
                if (child.Content.ToString().ToLower() == colorText.ToLower())
                {
                    Colors.SelectedItem = child;
                    break;
                }
            }

            SetBold.IsChecked = InputBox.FontWeight == FontWeights.Bold;
            SetTilted.IsChecked = InputBox.FontStyle == FontStyles.Italic;
            SetUnderline.IsChecked = InputBox.TextDecorations == TextDecorations.Underline;
        }
    }
}
