/*
 * A ToggleButton subclass with two DrawingImage dependency properties, NormalBrush and
 * PressedBrush, which are null by default and can be bound from a template or style.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CommonLib.Controls
{
    /// <summary>
    /// 自定義按鈕(Toggle)
    /// </summary>
    public class SVGToggleButtonControl : ToggleButton
    {
        /// <summary>
        /// 正常時的 Icon
        /// </summary>
        public static readonly DependencyProperty NormalBrushProperty =
            DependencyProperty.Register("NormalBrush", typeof(DrawingImage), typeof(SVGToggleButtonControl), new PropertyMetadata(null));

        /// <summary>
        /// The default style key is not overridden here, so the inherited ToggleButton style
        /// applies unless a style is set on the control.
        /// </summary>
        public DrawingImage NormalBrush
        {
            get { return (DrawingImage)GetValue(NormalBrushProperty); }
            set { SetValue(NormalBrushProperty, value); }
        }

        /// <summary>
        /// 按壓時的 Icon
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(DrawingImage), typeof(SVGToggleButtonControl), new PropertyMetadata(null));

        public DrawingImage PressedBrush
        {
            get { return (DrawingImage)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
    }
}
