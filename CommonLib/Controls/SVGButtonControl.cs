/*
 * A Button subclass with two DrawingImage dependency properties, NormalBrush and PressedBrush,
 * which are null by default and can be bound from a template. The static constructor makes WPF
 * look up a style keyed to SVGButtonControl instead of the Button style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonLib.Controls
{
    /// <summary>
    /// 自定義按鈕
    /// </summary>
    public class SVGButtonControl : Button
    {
        /// <summary>
        /// 正常時的 Icon
        /// </summary>
        public static readonly DependencyProperty NormalBrushProperty =
            DependencyProperty.Register("NormalBrush", typeof(DrawingImage), typeof(SVGButtonControl), new PropertyMetadata(null));

        public DrawingImage NormalBrush
        {
            get { return (DrawingImage)GetValue(NormalBrushProperty); }
            set { SetValue(NormalBrushProperty, value); }
        }

        /// <summary>
        /// 按壓時的 Icon
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(DrawingImage), typeof(SVGButtonControl), new PropertyMetadata(null));

        public DrawingImage PressedBrush
        {
            get { return (DrawingImage)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Without this override the control would take the inherited Button style and ignore any
        /// style written for this type.
        /// </summary>
        static SVGButtonControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SVGButtonControl),
               new FrameworkPropertyMetadata(typeof(SVGButtonControl)));
        }
    }
}
