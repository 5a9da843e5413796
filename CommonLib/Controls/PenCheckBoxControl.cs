/*
 * A CheckBox that adds a single Brush dependency property, SelectedColor, with a null default, and
 * has no other behavior.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace CommonLib.Controls
{
    public class PenCheckBoxControl:CheckBox
    {
        public Brush SelectedColor
        {
            get { return (Brush)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }
        //保存笔颜色
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Brush), typeof(PenCheckBoxControl), new PropertyMetadata(null));
    }
}
