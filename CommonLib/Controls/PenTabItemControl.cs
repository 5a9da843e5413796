/*
 * A TabItem that adds a SelectedColor Brush dependency property with a null default and nothing
 * else, like the property of the same name on PenCheckBoxControl.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace CommonLib.Controls
{
    /// <summary>
    /// 画笔粗细，直线，椭圆，矩形，橡皮擦的TabItem
    /// </summary>
    public class PenTabItemControl : TabItem
    {
        //保存笔颜色
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Brush), typeof(PenTabItemControl), new PropertyMetadata(null));

        public Brush SelectedColor
        {
            get { return (Brush)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
    }
}
