/*
 * Shows a value bubble over a Thumb while it is dragged. Drag start adds a TipAdorner to the
 * thumb's adorner layer, and drag end removes the thumb's adorners. When rendered, the adorner
 * parses the thumb's Tag as a number and draws it in a white, gray-outlined circle, formatted to
 * one decimal place with an X suffix.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace CommonLib.Controls
{
    /// <summary>
    /// Draws the bubble above the adorned element. For a 20 by 20 thumb, the circle is centred at x
    /// 10 and y -20 plus half the text height, with both radii 14, and the text starts at y -20. A
    /// Tag of 2 is shown as 2.0X.
    /// </summary>
    public class TipAdorner : Adorner
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="adornedElement"></param>
        public TipAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
        }

        /// <summary>
        /// 重绘的方法
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            //修饰元素的框架大小
            Size adornerSize = this.AdornedElement.RenderSize;

            //拿到Slider值
            string sliderValueStr = ((FrameworkElement)this.AdornedElement).Tag.ToString();

            double sliderValue;
            // The Tag text is parsed as a double using the current culture; text such as abc fails
            // to parse and makes rendering throw.
            if (!double.TryParse(sliderValueStr, out sliderValue))
            {
                throw new System.Exception("Input tip value Error");
            }

            //新建字体
            Typeface typeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

            //新建要画的文字。
            FormattedText text = new FormattedText(string.Format("{0:0.0}X", sliderValue), System.Globalization.CultureInfo.GetCultureInfo("en-us"), FlowDirection.LeftToRight, typeface, 30, Brushes.Gray);

            //新建画笔
            Pen pen = new Pen(Brushes.Gray, 2);

            //第一步:画一个圆
            drawingContext.DrawEllipse(Brushes.White, pen, new Point(adornerSize.Width / 2, -adornerSize.Height + text.Height / 2), adornerSize.Width * 0.7, adornerSize.Height * 0.7);

            //第二步:再画出文字
            drawingContext.DrawText(text, new Point(adornerSize.Width / 2 - text.Width / 2, -adornerSize.Height));

            //调用基类完成画图
            base.OnRender(drawingContext);
        }
    }

    /// <summary>
    /// 添加装饰的Thumb控件
    /// </summary>
    public class TipThumbControl : Thumb
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public TipThumbControl()
        {
            //增加拖动事件
            this.DragStarted += TipThumbControl_DragStarted;

            //增加拖动完毕事件
            this.DragCompleted += TipThumbControl_DragCompleted;
        }

        /// <summary>
        /// 拖动完毕事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TipThumbControl_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            //拿到装饰层
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

            //拿到要除去的装饰对象
            Adorner[] adorners = layer.GetAdorners(this);

            // GetAdorners returns null when the element has no adorners. Otherwise every adorner
            // on this thumb is removed, not only the TipAdorner added when the drag started.
            if (adorners != null)
            {
                foreach (var adorner in adorners)
                {
                    layer.Remove(adorner);
                }
            }
        }

        /// <summary>
        /// 增加自己的装饰类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TipThumbControl_DragStarted(object sender, DragStartedEventArgs e)
        {
            //拿到装饰层
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);

            //增加装饰
            layer.Add(new TipAdorner(this));
        }
    }
}
