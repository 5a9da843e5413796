/*
 * A RadioButton that carries an int Index and three Brush properties, one per pen kind named in
 * the comments. It has no behavior of its own: everything is stored in dependency properties that
 * styles and bindings can set.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace CommonLib.Controls
{
    /// <summary>
    /// 画笔类型选择
    /// </summary>
    public class PenRadioButtonControl : RadioButton
    {
        //存储RadioButton索引
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(PenRadioButtonControl), new PropertyMetadata(0));
        //普通笔画笔颜色
        public static readonly DependencyProperty SmoothPenForegroundBrushProperty =
            DependencyProperty.Register("SmoothPenForegroundBrush", typeof(Brush), typeof(PenRadioButtonControl), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        //荧光笔画笔颜色
        public static readonly DependencyProperty HighlighterPenForegroundBrushProperty =
            DependencyProperty.Register("HighlighterPenForegroundBrush", typeof(Brush), typeof(PenRadioButtonControl), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        //消失笔画笔颜色
        public static readonly DependencyProperty DisappearPenForegroundBrushProperty =
            DependencyProperty.Register("DisappearPenForegroundBrush", typeof(Brush), typeof(PenRadioButtonControl), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        /// <summary>
        /// Defaults to 0, so all buttons that never set Index report the same value.
        /// </summary>
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        /// <summary>
        /// The three brushes default to a transparent SolidColorBrush created once at registration,
        /// so every instance without its own value shares that single brush object.
        /// </summary>
        public Brush SmoothPenForegroundBrush
        {
            get { return (Brush)GetValue(SmoothPenForegroundBrushProperty); }
            set { SetValue(SmoothPenForegroundBrushProperty, value); }
        }

        public Brush HighlighterPenForegroundBrush
        {
            get { return (Brush)GetValue(HighlighterPenForegroundBrushProperty); }
            set { SetValue(HighlighterPenForegroundBrushProperty, value); }
        }

        public Brush DisappearPenForegroundBrush
        {
            get { return (Brush)GetValue(DisappearPenForegroundBrushProperty); }
            set { SetValue(DisappearPenForegroundBrushProperty, value); }
        }

    }
}
