/*
 * Frames a stroke drawn on a VisualCanvas with a dashed rectangle and lets the user drag it
 * around. The rectangle is the stroke's bounds, grown by 10 on every side. A transparent move
 * thumb fills the rectangle, and four 30-unit thumbs are centred on its corners. Dragging the move
 * thumb shifts the stroke and, for Text, Rectangle or Circle, the linked element by the same
 * offset. It then invalidates the adorner, so OnRender rebuilds the child visuals and arranges
 * them around the new bounds.
 */
using CommonLib.Enums;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoModel.Controls.InkStroke;

namespace VideoModel.Controls
{
    /// <summary>
    /// 绘图控件绘制部件（套索工具、形状工具等）
    /// </summary>
    public class LassoAdorner : Adorner
    {
        #region 成员变量

        /// <summary>
        /// 被绘制元素
        /// </summary>
        private object Element;
        /// <summary>
        /// 元素集合
        /// </summary>
        private VisualCollection Visuals;
        /// <summary>
        /// 左上边框拖拽控件
        /// </summary>
        private Thumb leftupResizeHandle;
        /// <summary>
        /// 右上边框拖拽控件
        /// </summary>
        Thumb rightupResizeHandle;
        /// <summary>
        /// 左下边框拖拽控件
        /// </summary>
        private Thumb leftdownResizeHandle;
        /// <summary>
        /// 右下边框拖拽控件
        /// </summary>
        Thumb rightdownResizeHandle;
        /// <summary>
        /// 移动控件
        /// </summary>
        Thumb moveHandle;
        /// <summary>
        /// 部件边框宽度
        /// </summary>
        private const int HANDLEMARGIN = 30;
        /// <summary>
        /// 绘制类型
        /// </summary>
        private StrokeTypeEnum StrokeType = StrokeTypeEnum.Pen;

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="adornedElement"></param>
        /// <param name="element"></param>
        public LassoAdorner(UIElement adornedElement, StrokeTypeEnum type, object element = null) : base(adornedElement)
        {
            // StrokeType decides which extra element MoveHandle_DragDelta moves along with the
            // stroke. Element may stay null for Pen, since the Pen case never reads it.
            this.StrokeType = type;
            this.Element = element;
            this.Visuals = new VisualCollection(this);

            // The move thumb's template is a single Border bound to the thumb's size and
            // background. A Transparent background is still hit-testable, unlike a null brush, so
            // the whole frame catches drags.
            moveHandle = new Thumb();
            ControlTemplate moveHandlecontrolTemplate = new ControlTemplate(typeof(Thumb));
            FrameworkElementFactory moveHandlerectangle = new FrameworkElementFactory(typeof(Border), "Border");
            moveHandlerectangle.SetValue(Border.WidthProperty, new TemplateBindingExtension(Border.WidthProperty));
            moveHandlerectangle.SetValue(Border.HeightProperty, new TemplateBindingExtension(Border.HeightProperty));
            moveHandlerectangle.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            moveHandlecontrolTemplate.VisualTree = moveHandlerectangle;
            moveHandle.Template = moveHandlecontrolTemplate;
            moveHandle.Cursor = Cursors.SizeAll;
            moveHandle.Background = Brushes.Transparent;
            moveHandle.DragDelta += new DragDeltaEventHandler(MoveHandle_DragDelta);
            // OnRender adds and arranges the corner thumbs, so they must exist before the first
            // render.
            InitThumbSize();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 移动事件响应方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MoveHandle_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var offsetX = e.HorizontalChange;
            var offsetY = e.VerticalChange;

            // This assumes the adorned element is a VisualCanvas whose Visual is a StrokeVisual;
            // any other element makes these casts yield null and the next line throw.
            var canvas = AdornedElement as VisualCanvas;
            var visual = canvas.Visual as StrokeVisual;
            // Matrix(1,0,0,1,x,y) is a pure translation: a drag of (5,-3) moves every stylus point
            // 5 right and 3 up. The false argument leaves the stylus tip shape untransformed.
            visual.Stroke.Transform(new Matrix(1, 0, 0, 1, offsetX, offsetY), false);
            // A rectangle's stroke is invisible, so its border is drawn again around it.
            if (StrokeType == StrokeTypeEnum.SolidRect) visual.ReDrawRect();
            else visual.Redraw();

            // Pen and any type not listed here move only the stroke.
            switch (StrokeType)
            {
                case StrokeTypeEnum.Pen:
                    break;
                case StrokeTypeEnum.Text:
                    // For Text, Element is the text box (a TextInput or StrokeTextControl) whose
                    // RenderTransform is a MatrixTransform.
                    UIElement textControl = (UIElement)Element;
                    // Matrix is a struct, so this is a copy. The translated copy must be assigned
                    // back, or the text box would not move.
                    var matrix = ((MatrixTransform)textControl.RenderTransform).Matrix;
                    matrix.Translate(offsetX, offsetY);
                    ((MatrixTransform)textControl.RenderTransform).Matrix = matrix;
                    break;
                case StrokeTypeEnum.Rectangle:
                case StrokeTypeEnum.Circle:
                    Polygon polygon = (Polygon)Element;

                    // This is the same copy-and-assign step as for Text, applied to the shape's
                    // polygon.
                    var rectMatrix = ((MatrixTransform)polygon.RenderTransform).Matrix;
                    rectMatrix.Translate(offsetX, offsetY);
                    ((MatrixTransform)polygon.RenderTransform).Matrix = rectMatrix;
                    break;
            }
            // The frame and handles are laid out from the stroke bounds, so they only follow the
            // moved stroke after OnRender runs again.
            InvalidateVisual();
        }

        /// <summary>
        /// 重绘
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The collection is emptied first so each thumb is added only once per render.
            Visuals.Clear();
            VisualCanvas canvas = AdornedElement as VisualCanvas;
            //绘制笔迹
            StrokeVisual visual = canvas.Visual as StrokeVisual;
            Brush brush = Brushes.Black;
            //定义套索图形边框
            Pen outPen = new Pen(brush, 5);
            // Dash lengths scale with the pen's thickness of 5, giving 20-unit dashes and 50-unit
            // gaps.
            outPen.DashStyle = new DashStyle(new double[] { 4, 10 }, 0);
            Rect outRect = visual.Stroke.GetBounds();
            // Example: bounds at (0,0) sized 100x50 become (-10,-10) sized 120x70.
            outRect.Inflate(10, 10);
            Rect rect = outRect;
            //定义四个边角拖拽控制小方框
            Rect leftupResizeRect = new Rect(rect.Left - HANDLEMARGIN / 2, rect.Top - HANDLEMARGIN / 2, HANDLEMARGIN, HANDLEMARGIN);
            Rect rightupResizeRect = new Rect(rect.Right - HANDLEMARGIN / 2, rect.Top - HANDLEMARGIN / 2, HANDLEMARGIN, HANDLEMARGIN);
            Rect rightdownResizeRect = new Rect(rect.Right - HANDLEMARGIN / 2, rect.Bottom - HANDLEMARGIN / 2, HANDLEMARGIN, HANDLEMARGIN);
            Rect leftdownResizeRect = new Rect(rect.Left - HANDLEMARGIN / 2, rect.Bottom - HANDLEMARGIN / 2, HANDLEMARGIN, HANDLEMARGIN);

            // Add order sets z-order, so the move thumb sits under the corner thumbs where they
            // overlap.
            Visuals.Add(moveHandle);
            Visuals.Add(leftupResizeHandle);
            leftupResizeHandle.Arrange(leftupResizeRect);                          //字体框左边角控制点
            Visuals.Add(rightupResizeHandle);
            rightupResizeHandle.Arrange(rightupResizeRect);                          //字体框右边角控制点
            Visuals.Add(leftdownResizeHandle);
            leftdownResizeHandle.Arrange(leftdownResizeRect);                      //字体框左下边角控制点
            Visuals.Add(rightdownResizeHandle);
            rightdownResizeHandle.Arrange(rightdownResizeRect);                      //字体框右下边角控制点
            // The move thumb covers the whole dashed frame, so a drag anywhere inside it moves the
            // stroke.
            moveHandle.Arrange(outRect);
            // The adorner's own drawing lies beneath its child thumbs.
            drawingContext.DrawRectangle(Brushes.Transparent, outPen, outRect);     //绘制套索模型
        }
        /// <summary>
        /// 重绘控件个数
        /// </summary>
        protected override int VisualChildrenCount => Visuals.Count;

        /// <summary>
        /// 重绘控件
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Visual GetVisualChild(int index)
        {
            // WPF calls this with indexes from 0 to VisualChildrenCount - 1 to render and hit-test
            // the thumbs.
            return Visuals[index];
        }
        /// <summary>
        /// 初始化Thumb控件属性
        /// </summary>
        public void InitThumbSize()
        {
            // Each call creates new corner thumbs. Their final position comes from Arrange in
            // OnRender.
            leftupResizeHandle = new Thumb();
            leftupResizeHandle.Width = HANDLEMARGIN;
            leftupResizeHandle.Height = HANDLEMARGIN;
            leftupResizeHandle.Cursor = Cursors.Arrow;
            leftupResizeHandle.HorizontalAlignment = HorizontalAlignment.Left;
            leftupResizeHandle.VerticalAlignment = VerticalAlignment.Top;

            rightupResizeHandle = new Thumb();
            rightupResizeHandle.Width = HANDLEMARGIN;
            rightupResizeHandle.Height = HANDLEMARGIN;
            rightupResizeHandle.Cursor = Cursors.Arrow;
            rightupResizeHandle.HorizontalAlignment = HorizontalAlignment.Right;
            rightupResizeHandle.VerticalAlignment = VerticalAlignment.Top;

            leftdownResizeHandle = new Thumb();
            leftdownResizeHandle.Height = HANDLEMARGIN;
            leftdownResizeHandle.Width = HANDLEMARGIN;
            leftdownResizeHandle.Cursor = Cursors.Arrow;
            leftdownResizeHandle.HorizontalAlignment = HorizontalAlignment.Left;
            leftdownResizeHandle.VerticalAlignment = VerticalAlignment.Bottom;

            rightdownResizeHandle = new Thumb();
            rightdownResizeHandle.Width = HANDLEMARGIN;
            rightdownResizeHandle.Height = HANDLEMARGIN;
            rightdownResizeHandle.Cursor = Cursors.Arrow;
            rightdownResizeHandle.HorizontalAlignment = HorizontalAlignment.Right;
            rightdownResizeHandle.VerticalAlignment = VerticalAlignment.Bottom;
        }
        #endregion
    }
}
