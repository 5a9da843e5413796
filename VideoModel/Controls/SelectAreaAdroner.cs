/*
 * Lets the user move and resize a selection rectangle inside the adorned element and keeps a
 * dimming mask open around it. The constructor finds a Rectangle named "rect" in the adorned
 * element, its parent Grid, and a Border named "mask" in that Grid. It then hooks nine thumbs: one
 * that moves the whole element and eight edge and corner handles. Each drag changes the
 * Rectangle's Width/Height and, for left or top edges, also the adorned element's MatrixTransform
 * offset. Every handler ends by invalidating the adorner, so OnRender places the thumbs again,
 * draws the dashed outline and clips the mask.
 */
namespace VideoModel.Controls
{
    using CommonLib.Helpers;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// 选中控件四周的点
    /// </summary>
    public class SelectAreaAdroner : Adorner
    {
        /// <summary>
        /// Holds the thumbs as this adorner's visual children. OnRender clears and refills it, and
        /// VisualChildrenCount and GetVisualChild read from it.
        /// </summary>
        private VisualCollection Visuals;

        /// <summary>
        /// Covers the whole outlined area and translates the adorned element. The other eight
        /// thumbs resize it.
        /// </summary>
        private Thumb MoveThumb;
        private Thumb TopLeftThumb;
        private Thumb TopCenterThumb;
        private Thumb TopRightThumb;
        private Thumb CenterLeftThumb;
        private Thumb CenterRightThumb;

        private Thumb BottomLeftThumb;
        private Thumb BottomCenterThumb;
        private Thumb BottomRightThumb;

        /// <summary>
        /// Side length of each square resize handle, used both when the handles are built and when
        /// they are placed in OnRender.
        /// </summary>
        private const double THUMBSIZE = 40;

        /// <summary>
        /// The selection shape whose Width and Height the resize handlers edit. Its RenderSize
        /// drives the layout in OnRender.
        /// </summary>
        Rectangle Rectangle;

        /// <summary>
        /// The mask Border. OnRender sets its Clip so that the selection area is cut out of it.
        /// </summary>
        Border Bd;

        /// <summary>
        /// Logical parent Grid of the Rectangle. Its ActualWidth and ActualHeight set the size of
        /// the outer mask clip.
        /// </summary>
        Grid Grid;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="adornedElement"></param>
        public SelectAreaAdroner(UIElement adornedElement)
            : base(adornedElement)
        {
            // Neither lookup is null-checked here, so the adorned element must contain a Rectangle
            // named "rect" and its Grid a Border named "mask". Otherwise the first drag or render
            // fails.
            Rectangle = VSTreeHelper.GetChildObjects<Rectangle>(AdornedElement, "rect").FirstOrDefault();

            // The Rectangle must already be found, because the Grid is looked up from it and the
            // mask from the Grid.
            Grid = VSTreeHelper.GetLogicalParent<Grid>(Rectangle);

            Bd = VSTreeHelper.GetChildObjects<Border>(Grid, "mask").FirstOrDefault();

            //VisualCollection存储附加的元素
            Visuals = new VisualCollection(this);

            //初始化Thumb
            this.InitThumb();

            // Gives MoveThumb a template that is only a Border sized and filled from the thumb
            // itself. With the Transparent background set in InitThumb, it draws nothing but still
            // receives mouse input across its area.
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border), "Border");
            //更改元素的宽高属性值
            border.SetValue(WidthProperty, new TemplateBindingExtension(WidthProperty));
            border.SetValue(HeightProperty, new TemplateBindingExtension(HeightProperty));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));//绑定background

            ControlTemplate thumbTemp = new ControlTemplate(typeof(Thumb));
            thumbTemp.VisualTree = border;
            // InitThumb must run before this, because MoveThumb is still null until then.
            MoveThumb.Template = thumbTemp;


            // Each handle has its own handler. The handlers differ only in which change they take
            // from the drag and whether they shift the element's offset.
            MoveThumb.DragDelta += MoveThumb_DragDelta;
            TopLeftThumb.DragDelta += TopLeftThumb_DragDelta;
            TopCenterThumb.DragDelta += TopCenterThumb_DragDelta;
            TopRightThumb.DragDelta += TopRightThumb_DragDelta;
            CenterLeftThumb.DragDelta += CenterLeftThumb_DragDelta;
            CenterRightThumb.DragDelta += CenterRightThumb_DragDelta;

            BottomLeftThumb.DragDelta += BottomLeftThumb_DragDelta;
            BottomCenterThumb.DragDelta += BottomCenterThumb_DragDelta;
            BottomRightThumb.DragDelta += BottomRightThumb_DragDelta;
        }

        /// <summary>
        /// Grows or shrinks from the bottom-right corner, so no offset changes. A change is applied
        /// only if the result stays above 160 wide or 50 high, and a rejected change is dropped,
        /// not clamped. For example, width 165 with a horizontal change of -10 gives 155, so the
        /// width stays at 165.
        /// </summary>
        private void BottomRightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = e.HorizontalChange;
            double verticalChange = e.VerticalChange;
            double width = Rectangle.Width + horizontalChange;
            double height = Rectangle.Height + verticalChange;
            if (width > 160)
            {
                Rectangle.Width += horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height += verticalChange;
            }

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// The horizontal change is fixed at 0, so the width branch never changes anything and only
        /// the bottom edge moves.
        /// </summary>
        private void BottomCenterThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = 0;
            double verticalChange = e.VerticalChange;
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height + verticalChange;
            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height += verticalChange;
            }

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// Dragging the left edge changes the width by minus the horizontal change and moves
        /// OffsetX by the same amount, so the right edge stays put. For example, width 200 and a
        /// change of -20 give width 220 with OffsetX 20 lower.
        /// </summary>
        private void BottomLeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = e.HorizontalChange;
            double verticalChange = e.VerticalChange;
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            // Matrix is a struct, so this is a copy. It has to be written back to the
            // MatrixTransform after editing. The adorned element's RenderTransform must be a
            // MatrixTransform, because the cast result is used directly.
            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height + verticalChange;
            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
                matrix.OffsetX += horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height += verticalChange;
            }

            (adornedElement.RenderTransform as MatrixTransform).Matrix = matrix;

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// The change is negated and then subtracted, so the width ends up as Width +
        /// HorizontalChange, the same as the bottom-right handle but with no vertical change.
        /// </summary>
        private void CenterRightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = -e.HorizontalChange;
            double verticalChange = 0;
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height - verticalChange;
            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height -= verticalChange;
            }

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// Same left-edge logic as BottomLeftThumb, without any vertical change.
        /// </summary>
        private void CenterLeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = e.HorizontalChange;
            double verticalChange = 0;
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height - verticalChange;
            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
                matrix.OffsetX += horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height -= verticalChange;
            }

            (adornedElement.RenderTransform as MatrixTransform).Matrix = matrix;

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// The horizontal change is negated, so the right edge follows the pointer directly. The
        /// top edge works like TopCenterThumb, shrinking the height by the vertical change and
        /// moving OffsetY down by it so the bottom edge stays fixed.
        /// </summary>
        private void TopRightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = -e.HorizontalChange;
            double verticalChange = e.VerticalChange;
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height - verticalChange;
            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height -= verticalChange;
                matrix.OffsetY += verticalChange;
            }

            (adornedElement.RenderTransform as MatrixTransform).Matrix = matrix;

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// Only the top edge moves. For example, height 100 and a vertical change of -10 give
        /// height 110 and move OffsetY up by 10.
        /// </summary>
        private void TopCenterThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = 0;
            double verticalChange = e.VerticalChange;
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height - verticalChange;
            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height -= verticalChange;
                matrix.OffsetY += verticalChange;
            }

            (adornedElement.RenderTransform as MatrixTransform).Matrix = matrix;

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// Both the left and top edges move, and each axis is tested separately. One axis can
        /// therefore be blocked by its minimum while the other still changes.
        /// </summary>
        private void TopLeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double horizontalChange = e.HorizontalChange;
            double verticalChange = e.VerticalChange;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;

          
            var width = Rectangle.Width - horizontalChange;
            var height = Rectangle.Height - verticalChange;

            if (width > 160)
            {
                Rectangle.Width -= horizontalChange;
                // The offset moves only when the size changes. This keeps the opposite edge from
                // drifting when the minimum blocks a resize.
                matrix.OffsetX += horizontalChange;
            }

            if (height > 50)
            {
                Rectangle.Height -= verticalChange;
                matrix.OffsetY += verticalChange;
            }

            (adornedElement.RenderTransform as MatrixTransform).Matrix = matrix;

            this.SetMoveThumbSize();
        }

        /// <summary>
        /// Moves the adorned element by the drag change, limited by CanMove. The size does not
        /// change, so only a redraw is needed and not SetMoveThumbSize.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double offsetX = e.HorizontalChange;
            double offsetY = e.VerticalChange;

            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            // The top-left corner of the adorned element in the Grid's coordinates, including its
            // current transform, is what CanMove tests.
            Point p = adornedElement.TranslatePoint(new Point(), VSTreeHelper.GetLogicalParent<Grid>(adornedElement));
    
            this.CanMove(p, adornedElement, ref offsetX, ref offsetY);

            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;

            // Translate adds to OffsetX and OffsetY. OnRender later reads these offsets to place
            // the hole in the mask.
            matrix.Translate(offsetX, offsetY);

            (adornedElement.RenderTransform as MatrixTransform).Matrix = matrix;

            // Redraws so the mask clip follows the new offset.
            this.InvalidateVisual();
        }


        /// <summary>
        /// 判断是否可以移动 (其实可以限制在父容器的大小之内)
        /// </summary>
        /// <param name="point"></param>
        /// <param name="element"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        private void CanMove(Point point, FrameworkElement element, ref double offsetX, ref double offsetY)
        {
            double bufferX;
            double bufferY;

            var parentPanel = VSTreeHelper.GetLogicalParent<Grid>(element);

            double elementWidth = element.ActualWidth;
            double elementHeight = element.ActualHeight;

            double parentWidth = parentPanel.ActualWidth;
            double parentHeight = parentPanel.ActualHeight;

            // The buffer is the smaller of the element's size and the parent's size on each axis.
            // This lets the same tests handle elements that fit and elements larger than the
            // parent.
            bufferX = elementWidth > parentWidth ? parentWidth : elementWidth;
            bufferY = elementHeight > parentHeight ? parentHeight : elementHeight;

            // A rightward change is zeroed once the left edge is past parentWidth - bufferX. For
            // example, parent 800 and element 200 block rightward steps once X > 600, and an
            // element of 1000 in the same parent is blocked once X > 0.
            if (offsetX > 0)
            {
                if (point.X > parentWidth - bufferX) offsetX = 0;
            }
            else
            {
                // A leftward step is blocked only when the left edge is already negative. For a
                // fitting element, elementWidth - bufferX is 0, so any negative X blocks it. For
                // element 1000 in parent 800, the step is blocked once X < -200. The test uses the
                // position before this step.
                if (point.X < 0)
                {
                    if (-point.X > elementWidth - bufferX) offsetX = 0;
                }
            }

            // The vertical tests mirror the horizontal ones, using height and Y.
            if (offsetY > 0)
            {
                if (point.Y > parentHeight - bufferY) offsetY = 0;
            }
            else
            {
                if (point.Y < 0)
                {
                    if (-point.Y > elementHeight - bufferY) offsetY = 0;
                }
            }
        }


        /// <summary>
        /// Called at the end of every resize handler. It matches MoveThumb to the Rectangle's size
        /// and invalidates the adorner so OnRender places the handles and the mask hole again.
        /// </summary>
        private void SetMoveThumbSize()
        {
            MoveThumb.Width = Rectangle.Width;
            MoveThumb.Height = Rectangle.Height;

            this.InvalidateVisual();
        }

        /// <summary>
        /// 绘制曾几何图形
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The thumbs are cleared and added again on each render, so the visual collection
            // never holds duplicates.
            Visuals.Clear();
            UIElement element = Rectangle;
            Brush brush = Brushes.Gray;
            Pen pen = new Pen(brush, 5) { DashStyle = DashStyles.Dash };

            Rect rect = new Rect(element.RenderSize);

            // Inflating by 30 on each side turns a 200x100 Rectangle into the outline (-30, -30,
            // 260, 160).
            rect.Inflate(new Size(30, 30));

            Rect TopLeftRect = new Rect(rect.TopLeft, new Size(THUMBSIZE, THUMBSIZE));
            Rect TopCenterRect = new Rect(rect.Left + rect.Width / 2, rect.Top, THUMBSIZE, THUMBSIZE);
            Rect TopRightRect = new Rect(rect.TopRight, new Size(THUMBSIZE, THUMBSIZE));
            Rect CenterLeftRect = new Rect(rect.Left, rect.Top + rect.Height / 2, THUMBSIZE, THUMBSIZE);
            Rect CenterRightRect = new Rect(rect.Right, rect.Top + rect.Height / 2, THUMBSIZE, THUMBSIZE);
            Rect BottomLeftRect = new Rect(rect.BottomLeft, new Size(THUMBSIZE, THUMBSIZE));
            Rect BottomCenterRect = new Rect(rect.Left + rect.Width / 2, rect.Bottom, THUMBSIZE, THUMBSIZE);
            Rect BottomRightRect = new Rect(rect.BottomRight, new Size(THUMBSIZE, THUMBSIZE));

            // Each handle's top-left starts on its anchor point and is then shifted 25 up and
            // left. For the 200x100 example, the top-left handle lands at (-55, -55) and the
            // bottom-right at (205, 105), each 40 square. The center handles are anchored at the
            // midpoint, not centered on it.
            int offset = -25;
            TopLeftRect.Offset(offset, offset);
            TopCenterRect.Offset(offset, offset);
            TopRightRect.Offset(offset, offset);
            CenterLeftRect.Offset(offset, offset);
            CenterRightRect.Offset(offset, offset);
            BottomLeftRect.Offset(offset, offset);
            BottomCenterRect.Offset(offset, offset);
            BottomRightRect.Offset(offset, offset);


            // MoveThumb is added first, so the handles added after it are drawn on top and get
            // mouse input before it where they overlap.
            Visuals.Add(MoveThumb);
            Visuals.Add(TopLeftThumb);
            Visuals.Add(TopCenterThumb);
            Visuals.Add(TopRightThumb);

            Visuals.Add(CenterLeftThumb);
            Visuals.Add(CenterRightThumb);

            Visuals.Add(BottomLeftThumb);
            Visuals.Add(BottomCenterThumb);
            Visuals.Add(BottomRightThumb);

            // Arranging here sets the thumbs' positions directly, using this adorner's
            // coordinates.
            MoveThumb.Arrange(rect);
            TopLeftThumb.Arrange(TopLeftRect);
            TopCenterThumb.Arrange(TopCenterRect);
            TopRightThumb.Arrange(TopRightRect);
            CenterLeftThumb.Arrange(CenterLeftRect);
            CenterRightThumb.Arrange(CenterRightRect);
            BottomLeftThumb.Arrange(BottomLeftRect);
            BottomCenterThumb.Arrange(BottomCenterRect);
            BottomRightThumb.Arrange(BottomRightRect);

            // Draws the dashed gray outline around the inflated area, not around the Rectangle
            // itself.
            drawingContext.DrawRectangle(null, pen, rect);

            //重新设置遮罩
        
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            // The hole is placed at the transform's OffsetX and OffsetY in the Grid's coordinates
            // and is sized from the Rectangle's Width and Height.
            var matrix = (adornedElement.RenderTransform as MatrixTransform).Matrix;

            // A GeometryGroup uses EvenOdd filling by default, so the overlap of the selection
            // rectangle and the full-Grid rectangle is left out. The mask then shows everywhere
            // except over the selection.
            GeometryGroup geometryGroup = new GeometryGroup();
         
            RectangleGeometry rectangleGeometry = new RectangleGeometry
            {
                Rect = new Rect(matrix.OffsetX, matrix.OffsetY, this.Rectangle.Width, this.Rectangle.Height)
            };
         
            RectangleGeometry gridGeometry = new RectangleGeometry
            {
                Rect = new Rect(0, 0, this.Grid.ActualWidth, this.Grid.ActualHeight)
            };
            geometryGroup.Children.Add(rectangleGeometry);
            geometryGroup.Children.Add(gridGeometry);
            // Setting Clip on each render keeps the hole in step with every move and resize.
            Bd.Clip = geometryGroup;
        }

        /// <summary>
        /// 矩形视觉的子元素的个数
        /// </summary>
        protected override int VisualChildrenCount => Visuals.Count;

        /// <summary>
        /// 访问每个子元素时。执行次方法。 
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Visual GetVisualChild(int index)
        {
            // Indexes into the list that OnRender built, so the index range matches
            // VisualChildrenCount.
            return Visuals[index];
        }

        /// <summary>
        /// 做一些准备工作。初始化一些 变量
        /// </summary>
        private void InitThumb()
        {
            // FindResource throws if the "EllipseThumb" key is not found, so the application
            // resources must define that style.
            Style style = Application.Current.FindResource("EllipseThumb") as Style;

            // MoveThumb starts at the adorned element's declared Width and Height.
            // SetMoveThumbSize replaces these with the Rectangle's size after the first resize.
            MoveThumb = new Thumb()
            {
                Height = (AdornedElement as FrameworkElement).Height,
                Width = (AdornedElement as FrameworkElement).Width,
                Background = Brushes.Transparent,
                Cursor = Cursors.ScrollAll
            };

            TopLeftThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollNW,
                Style = style
            };

            TopCenterThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollN,
                Style = style
            };
            TopRightThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollNE,
                Style = style
            };
            CenterLeftThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollW,
                Style = style
            };
            CenterRightThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollE,
                Style = style
            };
            BottomLeftThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollSW,
                Style = style
            };
            BottomCenterThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollS,
                Style = style
            };
            BottomRightThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollSE,
                Style = style
            };
        }
    }
}
