/*
 * Draws an editing frame around one element: a gray dashed rectangle 30 units outside its bounds,
 * eight small resize thumbs at the corners and edge midpoints, a transparent move thumb over the
 * area, and a close button past the bottom-right corner. All ten children live in Visuals and are
 * cleared, re-added and arranged in each OnRender, which the drag handlers trigger through
 * InvalidateVisual. Resizing changes the element's Width and Height and shifts the translation in
 * its RenderTransform, which must be a MatrixTransform. Moving changes only that translation,
 * limited by the element's logical parent Grid. The close button hides the enclosing
 * MaskingControl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace CommonLib.Controls
{
    public class MaskingAdorner : Adorner
    {
        VisualCollection Visuals;
        Thumb MoveThumb;
        Thumb TopLeftThumb;
        Thumb TopCenterThumb;
        Thumb TopRightThumb;
        Thumb CenterLeftThumb;
        Thumb CenterRightThumb;
        Thumb BottomLeftThumb;
        Thumb BottomCenterThumb;
        Thumb BottomRightThumb;
        SVGButtonControl CloseBtn;

        private const double THUMBSIZE = 40;

        /// <summary>
        /// InitThumb must run first, because it creates every thumb and the close button that the
        /// handlers are attached to. The move thumb's template is one Border bound to the thumb's
        /// Width, Height and Background, so its Transparent background still takes mouse hits.
        /// </summary>
        public MaskingAdorner(UIElement adornedElement) : base(adornedElement)
        {
            Visuals = new VisualCollection(this);
            InitThumb();

            CloseBtn.Click += SetIsShow;

            ControlTemplate controlTemplate = new ControlTemplate(typeof(Thumb));
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border), "Border");
            border.SetValue(WidthProperty, new TemplateBindingExtension(WidthProperty));
            border.SetValue(HeightProperty, new TemplateBindingExtension(HeightProperty));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            controlTemplate.VisualTree = border;

            MoveThumb.Template = controlTemplate;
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
        /// Finds the MaskingControl among the adorned element's logical ancestors and sets its
        /// IsShow to false.
        /// </summary>
        private void SetIsShow(object sender, RoutedEventArgs e)
        {
            var mask = Helpers.VSTreeHelper.GetLogicalParent<MaskingControl>(AdornedElement);
            mask.IsShow = false;
        }

        #region 边框调整

        /// <summary>
        /// Moves the right and bottom edges: the size grows by the drag and the translation by half
        /// of it. Dragging 20 right on a 200-wide element gives Width 220 and OffsetX +10. If the
        /// layout centers the element, the extra 20 splits 10 per side, and the +10 keeps the left
        /// edge in place. Each axis changes only when its new size stays above 50.
        /// </summary>
        private void BottomRightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double offsetX = e.HorizontalChange;
            double offsetY = e.VerticalChange;

            var element = AdornedElement as FrameworkElement;
            var matrix = (element.RenderTransform as MatrixTransform).Matrix;
            var adjustWidth = element.Width + offsetX;
            var adjustHeight = element.Height + offsetY;
            if (adjustWidth > 50)
            {
                element.Width += offsetX;
                matrix.OffsetX += offsetX / 2;
            }

            if (adjustHeight > 50)
            {
                element.Height += offsetY;
                matrix.OffsetY += offsetY / 2;
            }

            (element.RenderTransform as MatrixTransform).Matrix = matrix;

            SetMoveThumbSize();
        }

        private void BottomCenterThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementBottomSize(0, e.VerticalChange);
        }

        private void BottomLeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementBottomSize(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Negating the change lets SetElementCenterSize grow the width with a rightward drag: +15
        /// gives Width +15 and OffsetX +7.5, as with the bottom-right thumb.
        /// </summary>
        private void CenterRightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementCenterSize(-e.HorizontalChange, 0);
        }

        /// <summary>
        /// The left edge reuses SetElementTopSize with no vertical change.
        /// </summary>
        private void CenterLeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementTopSize(e.HorizontalChange, 0);
        }

        /// <summary>
        /// Right edge as for CenterRightThumb, top edge as for TopCenterThumb.
        /// </summary>
        private void TopRightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementCenterSize(-e.HorizontalChange, e.VerticalChange);
        }

        private void TopCenterThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementTopSize(0, e.VerticalChange);
        }

        private void TopLeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            SetElementTopSize(e.HorizontalChange, e.VerticalChange);
        }

        /// <summary>
        /// Takes the element's position in its logical parent Grid, lets CanMove zero any axis that
        /// has reached its limit, then adds what remains to the translation.
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double offsetX = e.HorizontalChange;
            double offsetY = e.VerticalChange;

            var element = AdornedElement as FrameworkElement;
            //控件当前坐标
            var point = element.TranslatePoint(new Point(), Helpers.VSTreeHelper.GetLogicalParent<Grid>(element));

            CanMove(point, element, ref offsetX, ref offsetY);
            var matrix = (element.RenderTransform as MatrixTransform).Matrix;
            matrix.Translate(offsetX, offsetY);

            (element.RenderTransform as MatrixTransform).Matrix = matrix;


            InvalidateVisual();
        }

        /// <summary>
        /// Stops a move on each axis by setting its offset to 0, judged on the position before this
        /// move. For an element 300 wide in a grid 800 wide, right moves stop once X is past 500
        /// and left moves once X is below 0. For one 1000 wide in 800, movelWidth is 800, so X is
        /// held between -200 and 0 and the grid stays covered.
        /// </summary>
        private void CanMove(Point point, FrameworkElement element, ref double offsetX, ref double offsetY)
        {
            var grid = Helpers.VSTreeHelper.GetLogicalParent<Grid>(element);
            var width = element.ActualWidth;
            var height = element.ActualHeight;
            var gridWidth = grid.ActualWidth;
            var gridHeight = grid.ActualHeight;
            var movelWidth = width > gridWidth ? gridWidth : width;
            var movelHeight = height > gridHeight ? gridHeight : height;
            if (offsetX > 0)
            {
                if (point.X > gridWidth - movelWidth) offsetX = 0;
            }
            else
            {
                if (point.X < 0)
                {
                    if (-point.X > width - movelWidth) offsetX = 0;
                }
            }

            if (offsetY > 0)
            {
                if (point.Y > gridHeight - movelHeight) offsetY = 0;
            }
            else
            {
                if (point.Y < 0)
                {
                    if (-point.Y > height - movelHeight) offsetY = 0;
                }
            }
        }

        /// <summary>
        /// Handles the left and top edges: the size shrinks by the drag and the translation follows
        /// by half. Dragging the top edge 10 up (offsetY -10) gives Height +10 and OffsetY -5. Each
        /// axis changes only when its new size stays above 50.
        /// </summary>
        private void SetElementTopSize(double offsetX, double offsetY)
        {
            var element = AdornedElement as FrameworkElement;
            var matrix = (element.RenderTransform as MatrixTransform).Matrix;
            var adjustWidth = element.Width - offsetX;
            var adjustHeight = element.Height - offsetY;
            if (adjustWidth > 50)
            {
                element.Width -= offsetX;
                matrix.OffsetX += offsetX / 2;
            }

            if (adjustHeight > 50)
            {
                element.Height -= offsetY;
                matrix.OffsetY += offsetY / 2;
            }

            (element.RenderTransform as MatrixTransform).Matrix = matrix;

            SetMoveThumbSize();
        }

        /// <summary>
        /// offsetX arrives negated here, so Width grows with a rightward drag and OffsetX moves
        /// right by half of it; offsetY is the raw change and acts as a top edge.
        /// </summary>
        private void SetElementCenterSize(double offsetX, double offsetY)
        {
            var element = AdornedElement as FrameworkElement;
            var matrix = (element.RenderTransform as MatrixTransform).Matrix;
            var adjustWidth = element.Width - offsetX;
            var adjustHeight = element.Height - offsetY;
            if (adjustWidth > 50)
            {
                element.Width -= offsetX;
                matrix.OffsetX -= offsetX / 2;
            }

            if (adjustHeight > 50)
            {
                element.Height -= offsetY;
                matrix.OffsetY += offsetY / 2;
            }

            (element.RenderTransform as MatrixTransform).Matrix = matrix;

            SetMoveThumbSize();
        }

        /// <summary>
        /// Left edge as in SetElementTopSize; bottom edge as in BottomRightThumb, where Height
        /// grows by a downward drag and OffsetY by half of it.
        /// </summary>
        private void SetElementBottomSize(double offsetX, double offsetY)
        {
            var element = AdornedElement as FrameworkElement;
            var matrix = (element.RenderTransform as MatrixTransform).Matrix;
            var adjustWidth = element.Width - offsetX;
            var adjustHeight = element.Height + offsetY;
            if (adjustWidth > 50)
            {
                element.Width -= offsetX;
                matrix.OffsetX += offsetX / 2;
            }

            if (adjustHeight > 50)
            {
                element.Height += offsetY;
                matrix.OffsetY += offsetY / 2;
            }

            (element.RenderTransform as MatrixTransform).Matrix = matrix;

            SetMoveThumbSize();
        }

        /// <summary>
        /// Keeps the move thumb the element's size after each resize and asks for a new OnRender,
        /// which rearranges all children.
        /// </summary>
        private void SetMoveThumbSize()
        {
            var element = AdornedElement as FrameworkElement;
            MoveThumb.Width = element.Width;
            MoveThumb.Height = element.Height;

            InvalidateVisual();
        }
        #endregion
        /// <summary>
        /// For a 200 x 100 element, Inflate makes rect (-30, -30, 260, 160). The top-left slot
        /// starts at (-30, -30) and, after the -25 offset, sits at (-55, -55) with size 40; the
        /// top-center slot moves from x 100 to 75.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The children are re-added in the same order on every render; MoveThumb goes first,
            // so the other thumbs and the close button are drawn above it.
            Visuals.Clear();
            UIElement adornerElement = AdornedElement;
            Brush brushLine = Brushes.Gray;
            Pen pen = new Pen(brushLine, 5);
            pen.DashStyle = DashStyles.Dash;
            Rect rect = new Rect(adornerElement.RenderSize);   // 根据控件大小得到调整角
            rect.Inflate(30, 30);                                // 根据内部rect扩大尺寸
            Rect rectTL = new Rect(rect.TopLeft, new Size(THUMBSIZE, THUMBSIZE));
            Rect rectTC = new Rect(rect.Left + rect.Width / 2, rect.Top, THUMBSIZE, THUMBSIZE);
            Rect rectTR = new Rect(rect.TopRight, new Size(THUMBSIZE, THUMBSIZE));

            Rect rectCL = new Rect(rect.Left, rect.Top + rect.Height / 2, THUMBSIZE, THUMBSIZE);
            Rect rectCR = new Rect(rect.Right, rect.Top + rect.Height / 2, THUMBSIZE, THUMBSIZE);

            Rect rectBL = new Rect(rect.BottomLeft, new Size(THUMBSIZE, THUMBSIZE));
            Rect rectBC = new Rect(rect.Left + rect.Width / 2, rect.Bottom, THUMBSIZE, THUMBSIZE);
            Rect rectBR = new Rect(rect.BottomRight, new Size(THUMBSIZE, THUMBSIZE));

            var move = -25;

            rectTL.Offset(move, move);
            rectTC.Offset(move, move);
            rectTR.Offset(move, move);

            rectCL.Offset(move, move);
            rectCR.Offset(move, move);

            rectBL.Offset(move, move);
            rectBC.Offset(move, move);
            rectBR.Offset(move, move);

            Visuals.Add(MoveThumb);
            Visuals.Add(TopLeftThumb);
            Visuals.Add(TopCenterThumb);
            Visuals.Add(TopRightThumb);
            Visuals.Add(CenterLeftThumb);
            Visuals.Add(CenterRightThumb);
            Visuals.Add(BottomLeftThumb);
            Visuals.Add(BottomCenterThumb);
            Visuals.Add(BottomRightThumb);
            Visuals.Add(CloseBtn);

            MoveThumb.Arrange(rect);
            TopLeftThumb.Arrange(rectTL);
            TopCenterThumb.Arrange(rectTC);
            TopRightThumb.Arrange(rectTR);
            CenterLeftThumb.Arrange(rectCL);
            CenterRightThumb.Arrange(rectCR);
            BottomLeftThumb.Arrange(rectBL);
            BottomCenterThumb.Arrange(rectBC);
            BottomRightThumb.Arrange(rectBR);
            //关闭按钮
            rectBR.Offset(60, 0);
            rectBR.Inflate(THUMBSIZE, THUMBSIZE);
            CloseBtn.Arrange(rectBR);


            // The frame is drawn on the inflated rect itself, so its line runs through the thumb
            // slots.
            drawingContext.DrawRectangle(null,
                pen, rect);
        }

        /// <summary>
        /// Reporting Visuals as the visual children lets the thumbs and the close button render and
        /// take input.
        /// </summary>
        protected override int VisualChildrenCount => Visuals.Count;

        protected override Visual GetVisualChild(int index)
        {
            return Visuals[index];
        }

        private void InitThumb()
        {
            // FindResource throws if EllipseThumb or any of the close button's three resource keys
            // is missing from the application resources.
            var res = Application.Current.FindResource("EllipseThumb") as Style;
            // The thumb starts at the element's size; SetMoveThumbSize follows each resize.
            MoveThumb = new Thumb()
            {
                Background = Brushes.Transparent,
                Height = (AdornedElement as FrameworkElement).Height,
                Width = (AdornedElement as FrameworkElement).Width,
                Cursor = Cursors.ScrollAll
            };

            TopLeftThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollNW,
                Style = res
            };
            TopCenterThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollN,
                Style = res
            };
            TopRightThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollNE,
                Style = res
            };
            CenterLeftThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollW,
                Style = res
            };
            CenterRightThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollE,
                Style = res
            };
            BottomLeftThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollSW,
                Style = res
            };
            BottomCenterThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollS,
                Style = res
            };
            BottomRightThumb = new Thumb()
            {
                Height = THUMBSIZE,
                Width = THUMBSIZE,
                Cursor = Cursors.ScrollSE,
                Style = res
            };

            CloseBtn = new SVGButtonControl()
            {
                Height = 70,
                Width = 70,
                Style = Application.Current.FindResource("FigureSVGButtonStyle") as Style,
                NormalBrush = Application.Current.FindResource("Remove_Normal") as DrawingImage,
                PressedBrush = Application.Current.FindResource("Remove_Pressed") as DrawingImage
            };
        }
    }
}
