/*
 * Implements a bird's-eye navigator: a dimmed thumbnail of an image with an undimmed window and a
 * dashed rectangle marking the part of a larger view currently visible. BirdMatrix_Event sizes and
 * places that window from where an inner element sits inside an outer viewport, then clamps it to
 * the thumbnail through the Rotate0/90/180/270 helpers. Dragging the rectangle or clicking the
 * thumbnail raises RectMouseMoveSize with offsets converted back into viewport pixels. Angle
 * rotates the whole thumbnail and re-runs the placement, and the mirror methods flip both images
 * together. SetSize should run before BirdMatrix_Event, because the window math reads
 * BgImage.Width and Height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoModel.Controls
{
    /// <summary>
    /// Builds its whole visual tree in code: the background image, a semi-transparent overlay, and
    /// a clipped Canvas holding a second copy of the image plus the outline rectangle. Dispose
    /// unhooks the mouse handlers and drops the element references.
    /// </summary>
    public class BirdEyesViewControl : Grid, IDisposable
    {
        /// <summary>
        /// Layering: TopMainGrid contains MainGrid, and MainGrid holds BgImageShell, the dimming
        /// Border and the Canvas window, in that z-order from bottom to top.
        /// </summary>
        private Grid TopMainGrid;
        private Grid MainGrid;
        private Image BgImage;
        private Image BirdEyesImage;
        private Grid BgImageShell;
        private Grid BirdEyesImageShell;
        private Rectangle Rect;
        private Canvas Canvas;
        private Border Border;
        /// <summary>
        /// Stored at the end of BirdMatrix_Event so that SetAngle can recompute the window for the
        /// new angle without the caller passing them again.
        /// </summary>
        private FrameworkElement OutElement;
        private FrameworkElement InElement;
        /// <summary>
        /// Holds a rotate and then a translate, so the Canvas turns about its own top-left corner
        /// and is then shifted in MainGrid coordinates; the loops below find each child by its
        /// type.
        /// </summary>
        private TransformGroup CanvasTransformGroup = new TransformGroup();
        /// <summary>
        /// Holds a rotate and then a translate, applied inside the Canvas; its translation mirrors
        /// the Canvas translation so the copied image stays aligned with the background image.
        /// </summary>
        private TransformGroup BirdImageShellTransformGroup = new TransformGroup();
        /// <summary>
        /// Last pointer position in BgImageShell coordinates; each drag step reports the distance
        /// from here and then moves it forward.
        /// </summary>
        private Point StartPoint = new Point();
        private Point EndPoint;
        /// <summary>
        /// Thumbnail pixels per viewport pixel, set in BirdMatrix_Event; it stays 0 until that
        /// method has run, so drag offsets only make sense afterwards.
        /// </summary>
        private double DPI;

        #region 依赖属性
        /// <summary>
        /// Changing Source calls LoadSource, which puts the same ImageSource into both the
        /// background image and the window copy.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
       DependencyProperty.Register("Source",
       typeof(ImageSource),
       typeof(BirdEyesViewControl),
       new PropertyMetadata(new PropertyChangedCallback(LoadSource)));

        /// <summary>
        /// 显示视图
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        /// <summary>
        /// Defaults to 0. The rotation-specific branches match only exactly 90, 180 and 270, and
        /// any other value takes the 0-degree path.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle",
            typeof(double),
            typeof(BirdEyesViewControl),
            new PropertyMetadata((double)0, new PropertyChangedCallback(SetAngle)));

        /// <summary>
        /// 视图旋转
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }
        #endregion

        #region 初始化界面并赋值
        /// <summary>
        /// Raised during a drag or a background click, carrying the offset the viewport should
        /// move, in viewport pixels.
        /// </summary>
        public event RectMouseMoveSizeHandler RectMouseMoveSize;
        public delegate void RectMouseMoveSizeHandler(BirdEyesViewActionModel model, Object sender);

        /// <summary>
        /// Ignores senders that are not this control. A null or non-ImageSource value clears both
        /// images.
        /// </summary>
        public static void LoadSource(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            if (sender != null && sender is BirdEyesViewControl)
            {
                BirdEyesViewControl control = sender as BirdEyesViewControl;
                control.BgImage.Source = arg.NewValue as ImageSource;
                control.BirdEyesImage.Source = arg.NewValue as ImageSource;
            }
        }

        /// <summary>
        /// Nothing is positioned here: the Canvas and the image copy start at translate 0 and
        /// rotate 0 until SetSize and BirdMatrix_Event run.
        /// </summary>
        public BirdEyesViewControl()
        {
            TopMainGrid = new Grid()
            {
                Background = new SolidColorBrush(Color.FromArgb(180, 105, 105, 105))
            };
            // Origin (0.5, 0.5) lets SetAngle rotate the thumbnail about its centre. ClipToBounds
            // keeps the rotated window from drawing outside it.
            MainGrid = new Grid()
            {
                Background = new SolidColorBrush(Colors.Transparent),
                RenderTransformOrigin = new Point(0.5, 0.5),
                ClipToBounds = true,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            // Aligned top-left so that its translate offsets count from MainGrid's origin, which
            // is the same origin the background image uses.
            Canvas = new Canvas()
            {
                ClipToBounds = true,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Cursor = Cursors.ScrollAll,
            };
            // The rotate is set to -Angle in SetAngle. It cancels MainGrid's rotation, so the
            // rectangle stays upright on screen while the translate positions it.
            RotateTransform canvasRotate = new RotateTransform();
            TranslateTransform canvasTranslate = new TranslateTransform()
            {
                X = 0,
                Y = 0,
            };
            canvasRotate.Angle = 0d;
            CanvasTransformGroup.Children.Add(canvasRotate);
            CanvasTransformGroup.Children.Add(canvasTranslate);
            Canvas.RenderTransform = CanvasTransformGroup;
            // Rotation pivots on the top-left corner. That corner is the point the Rotate helpers
            // clamp and the point BgImgMouseDown offsets from.
            Canvas.RenderTransformOrigin = new Point(0, 0);
            // Holds a ScaleTransform that SetMirrorAndFlip and RestoreMirrorAndFlip cast and
            // modify; replacing it with another transform type would make those casts throw.
            BgImage = new Image()
            {
                Stretch = Stretch.Uniform,
                RenderTransformOrigin = new Point(0.5d, 0.5d),
                RenderTransform = new ScaleTransform(),
            };
            BgImageShell = new Grid();
            // Dims the background image but is not hit-testable, so clicks outside the window pass
            // through to BgImage and reach BgImgMouseDown.
            Border = new Border()
            {
                IsHitTestVisible = false,
                Background = new SolidColorBrush(Color.FromArgb(180, 105, 105, 105)),
            };
            BirdEyesImage = new Image()
            {
                Stretch = Stretch.Uniform,
                RenderTransformOrigin = new Point(0.5d, 0.5d),
                RenderTransform = new ScaleTransform(),
            };
            // Rotated by +Angle inside the Canvas, which is rotated by -Angle, so the copy ends up
            // turned the same way as the background image.
            BirdEyesImageShell = new Grid()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Tag = "BirdEyesImage",
            };
            RotateTransform birdImageRotate = new RotateTransform();
            TranslateTransform birdImageTranslate = new TranslateTransform();
            birdImageRotate.Angle = 0d;
            birdImageTranslate.X = birdImageTranslate.Y = 0d;
            BirdImageShellTransformGroup.Children.Add(birdImageRotate);
            BirdImageShellTransformGroup.Children.Add(birdImageTranslate);
            BirdEyesImageShell.RenderTransform = BirdImageShellTransformGroup;
            BirdEyesImageShell.RenderTransformOrigin = new Point(0, 0);
            // A Transparent brush, unlike a null one, is hit-testable. This lets the whole
            // rectangle area, not just its stroke, receive the drag events.
            Rect = new Rectangle()
            {
                Fill = new SolidColorBrush(Colors.Transparent),
                Stretch = Stretch.Fill,
                Stroke = new SolidColorBrush(Color.FromRgb(114, 128, 204)),
                StrokeDashArray = new DoubleCollection(1),
                StrokeThickness = 2.0,
            };

            BirdEyesImageShell.Children.Add(BirdEyesImage);

            // Rect is added after the image shell, so it is on top and takes the mouse input
            // inside the window.
            Canvas.Children.Add(BirdEyesImageShell);
            Canvas.Children.Add(Rect);

            BgImageShell.Children.Add(BgImage);

            // Order gives the z-order: background image, dim overlay, then the Canvas window on
            // top.
            MainGrid.Children.Add(BgImageShell);
            MainGrid.Children.Add(Border);
            MainGrid.Children.Add(Canvas);

            TopMainGrid.Children.Add(MainGrid);
            this.Children.Add(TopMainGrid);
            InitEvent();
        }

        /// <summary>
        /// RemoveEvent detaches exactly these three handlers; keep the two lists in step.
        /// </summary>
        private void InitEvent()
        {
            Rect.MouseMove += RectMouseMove_Event;
            Rect.MouseDown += RectMouseDown_Event;
            BgImage.MouseDown += BgImgMouseDown_Event;
        }

        private void RemoveEvent()
        {
            Rect.MouseMove -= RectMouseMove_Event;
            Rect.MouseDown -= RectMouseDown_Event;
            BgImage.MouseDown -= BgImgMouseDown_Event;
        }
        #endregion

        #region 设置Angle
        /// <summary>
        /// Property-changed callback for Angle; it only forwards to the instance method.
        /// </summary>
        public static void SetAngle(DependencyObject sender, DependencyPropertyChangedEventArgs arg)
        {
            if (sender != null && sender is BirdEyesViewControl)
            {
                BirdEyesViewControl control = sender as BirdEyesViewControl;
                control.SetAngle();
            }
        }

        /// <summary>
        /// Rotates the Canvas by -Angle, MainGrid by +Angle and the image shell by +Angle. The net
        /// effect turns the thumbnail while keeping the rectangle upright and the window copy
        /// aligned.
        /// </summary>
        private void SetAngle()
        {
            foreach (Transform tr in CanvasTransformGroup.Children)
            {
                if (tr is RotateTransform)
                {
                    ((RotateTransform)tr).Angle = -Angle;
                }
            }
            // A new RotateTransform replaces any earlier one. MainGrid's RenderTransformOrigin
            // makes it pivot on the centre.
            MainGrid.RenderTransform = new RotateTransform()
            {
                Angle = Angle,
            };
            foreach (Transform tr in BirdImageShellTransformGroup.Children)
            {
                if (tr is RotateTransform)
                {
                    ((RotateTransform)tr).Angle = Angle;
                }
            }
            // Only runs once BirdMatrix_Event has stored both elements. The size passed here is
            // InElement's current ActualWidth and ActualHeight, not the size a caller originally
            // supplied.
            if (OutElement != null && InElement != null)
                BirdMatrix_Event(new BirdEyesViewOutEventModel()
                {
                    OutElement = OutElement,
                    InElement = InElement,
                    SizePoint = new Point(InElement.ActualWidth, InElement.ActualHeight),
                });
        }
        #endregion

        #region 事件
        /// <summary>
        /// Converts a drag on the rectangle into a viewport offset: the movement in thumbnail
        /// coordinates is divided by DPI and turned according to Angle.
        /// </summary>
        private void RectMouseMove_Event(object sender, MouseEventArgs args)
        {
            // Only left-button drags count; BgImgMouseDown_Event also calls this method, so a
            // click moves the view only when the left button is pressed.
            if (args.LeftButton.Equals(MouseButtonState.Pressed))
            {
                EndPoint = args.GetPosition(BgImageShell);
                double offsetX = EndPoint.X - StartPoint.X;
                double offsetY = EndPoint.Y - StartPoint.Y;
                double newOffsetX, newOffsetY;
                // Exact double matches. For example, with DPI 0.125 and Angle 0, moving 10 px
                // right and 5 px down gives offsets -80 and -40; at 90 the same drag gives 40 and
                // -80.
                switch (Angle)
                {
                    case 90:
                        newOffsetX = offsetY / DPI;
                        newOffsetY = -offsetX / DPI;
                        break;
                    case 180:
                        newOffsetX = offsetX / DPI;
                        newOffsetY = offsetY / DPI;
                        break;
                    case 270:
                        newOffsetX = -offsetY / DPI;
                        newOffsetY = offsetX / DPI;
                        break;
                    default:
                        newOffsetX = -offsetX / DPI;
                        newOffsetY = -offsetY / DPI;
                        break;
                }
                RectMouseMoveSize?.Invoke(new BirdEyesViewActionModel()
                {
                    OffsetX = newOffsetX,
                    OffsetY = newOffsetY
                }, this);
                // Advancing StartPoint makes every event report only the step since the previous
                // one, not the total since the button went down.
                StartPoint = EndPoint;
            }
        }

        /// <summary>
        /// Marks the press handled so elements further up the tree do not also act on it, and
        /// records the drag start.
        /// </summary>
        private void RectMouseDown_Event(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            StartPoint = e.GetPosition(BgImageShell);
        }

        /// <summary>
        /// A click outside the window recentres the view on the click. It sets StartPoint to the
        /// window's centre and reuses the drag handler, so the reported offset runs from that
        /// centre to the pointer.
        /// </summary>
        private void BgImgMouseDown_Event(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Canvas top-left corner in BgImageShell coordinates. The switch below adds half the
            // Canvas size, rotated by -Angle, to reach its centre: at 90, half-width and
            // half-height (w/2, h/2) become (h/2, -w/2).
            Point newEndPoint = Canvas.TranslatePoint(new Point(), BgImageShell);
            switch (Angle)
            {
                case 90:
                    newEndPoint.X += Canvas.Height / 2;
                    newEndPoint.Y -= Canvas.Width / 2;
                    break;
                case 180:
                    newEndPoint.X -= Canvas.Width / 2;
                    newEndPoint.Y -= Canvas.Height / 2;
                    break;
                case 270:
                    newEndPoint.X -= Canvas.Height / 2;
                    newEndPoint.Y += Canvas.Width / 2;
                    break;
                default:
                    newEndPoint.X += Canvas.Width / 2;
                    newEndPoint.Y += Canvas.Height / 2;
                    break;
            }
            StartPoint = newEndPoint;
            RectMouseMove_Event(sender, e);
        }
        #endregion

        #region 设置大小
        /// <summary>
        /// Fits a W×H content size into this control's set Width and Height, scaling by the larger
        /// dimension. For example, with Width 200 and Height 150, an input of 1920×1080 gives a
        /// factor of 9.6 and a size of 200×112.5.
        /// </summary>
        public void SetSize(double W, double H)
        {
            double magnification = 1;
            // Reads the explicitly set Width and Height, not the actual size, so both must be set
            // before this is called.
            if (W > H) magnification = W / this.Width;
            else
                magnification = H / this.Height;

            // MainGrid, Canvas and both images all get the scaled size; BirdMatrix_Event later
            // overwrites the Canvas size.
            this.MainGrid.Width = this.Canvas.Width = this.BirdEyesImage.Width = this.BgImage.Width = W / magnification;
            this.MainGrid.Height = this.Canvas.Height = this.BirdEyesImage.Height = this.BgImage.Height = H / magnification;
        }
        #endregion

        #region 开启监听事件
        /// <summary>
        /// Places the window to mirror the viewport. Example: OutElement 800×600, SizePoint
        /// 1600×1200, thumbnail 200×150 give a Canvas of 100×75 and a DPI of 0.125. An inner offset
        /// of (-400, -300) moves the Canvas to (50, 37.5) at angle 0.
        /// </summary>
        public void BirdMatrix_Event(BirdEyesViewOutEventModel model)
        {
            // Position of the inner element's origin inside the viewport; it goes negative as the
            // content is panned left or up.
            Point point = model.InElement.TranslatePoint(new Point(), model.OutElement);
            // 初始化Canvas大小，Canvas的宽高比例与OutElement的宽高比例一致
            Canvas.Height = Rect.Height = Rect.Height.Equals(8) ? 8 : model.OutElement.ActualHeight / model.SizePoint.Y * BgImage.Height;
            // Keeps the viewport's aspect ratio: the width is derived from the height just
            // computed, not from SizePoint.X.
            Canvas.Width = Rect.Width = Rect.Width.Equals(8) ? 8 : model.OutElement.ActualWidth / model.OutElement.ActualHeight * Canvas.Height;
            // 以OutElement为基础，计算出放大的倍数
            DPI = Canvas.Width / model.OutElement.ActualWidth;
            foreach (Transform tr in CanvasTransformGroup.Children)
            {
                if (tr is TranslateTransform)
                {
                    switch (Angle)
                    {
                        // Under rotation, the Canvas translation is expressed in MainGrid axes, so
                        // the X and Y terms swap and change sign to match each quarter turn.
                        case 90:
                            ((TranslateTransform)tr).Y = point.X / model.SizePoint.X * BgImage.Width;
                            ((TranslateTransform)tr).X = -point.Y / model.SizePoint.Y * BgImage.Height;
                            break;
                        case 180:
                            ((TranslateTransform)tr).X = point.X / model.SizePoint.X * BgImage.Width;
                            ((TranslateTransform)tr).Y = point.Y / model.SizePoint.Y * BgImage.Height;
                            break;
                        case 270:
                            ((TranslateTransform)tr).Y = -point.X / model.SizePoint.X * BgImage.Width;
                            ((TranslateTransform)tr).X = point.Y / model.SizePoint.Y * BgImage.Height;
                            break;
                        default:
                            ((TranslateTransform)tr).X = -point.X / model.SizePoint.X * BgImage.Width;
                            ((TranslateTransform)tr).Y = -point.Y / model.SizePoint.Y * BgImage.Height;
                            break;
                    }
                }
            }
            // The image shell moves by the scaled offset opposite to the default Canvas shift, so
            // the copy inside the window lines up with the background image beneath it.
            foreach (Transform tr in BirdImageShellTransformGroup.Children)
            {
                if (tr is TranslateTransform)
                {
                    ((TranslateTransform)tr).X = point.X / model.SizePoint.X * BgImage.Width;
                    ((TranslateTransform)tr).Y = point.Y / model.SizePoint.Y * BgImage.Height;
                }
            }



            // 给边界赋值
            Point newPoint = Canvas.TranslatePoint(new Point(), MainGrid);
            // Canvas origin in MainGrid coordinates, after its rotate and translate. Each helper
            // trims the window where it overhangs the thumbnail and pins it to the edge it
            // crossed.
            switch (Angle)
            {
                case 90:
                    Rotate90(newPoint);
                    break;
                case 180:
                    Rotate180(newPoint);
                    break;
                case 270:
                    Rotate270(newPoint);
                    break;
                default:
                    Rotate0(newPoint);
                    break;
            }
            // Stored last, so SetAngle's recompute only becomes possible after a first complete
            // placement.
            OutElement = model.OutElement;
            InElement = model.InElement;
        }


        #region 镜像
        /// <summary>
        /// Flips both images together; a second call with the same flag undoes the first. At 90 or
        /// 270 the image's axes are swapped on screen, so a mirror flips ScaleY instead of ScaleX.
        /// </summary>
        public void SetMirrorAndFlip(bool isMirror)
        {
            ScaleTransform scale1 = (ScaleTransform)BgImage.RenderTransform;
            ScaleTransform scale2 = (ScaleTransform)BirdEyesImage.RenderTransform;
            switch (this.Angle)
            {
                case 90:
                case 270:
                    if (isMirror)
                    {
                        scale1.ScaleY *= -1;
                        scale2.ScaleY *= -1;
                    }
                    else
                    {
                        scale1.ScaleX *= -1;
                        scale2.ScaleX *= -1;
                    }
                    break;
                // Angles other than 0, 90, 180, 270 and 360 match no case, so the call changes
                // nothing.
                case 0:
                case 180:
                case 360:
                    if (isMirror)
                    {
                        scale1.ScaleX *= -1;
                        scale2.ScaleX *= -1;
                    }
                    else
                    {
                        scale1.ScaleY *= -1;
                        scale2.ScaleY *= -1;
                    }
                    break;
            }
            // The same ScaleTransform instances are assigned back; their ScaleX and ScaleY were
            // already changed above.
            BgImage.RenderTransform = scale1;
            BirdEyesImage.RenderTransform = scale2;
        }

        /// <summary>
        /// Makes every scale factor positive, removing any mirror or flip while keeping its
        /// magnitude; for example, -1 becomes 1.
        /// </summary>
        public void RestoreMirrorAndFlip()
        {
            ScaleTransform scale1 = (ScaleTransform)BgImage.RenderTransform;
            ScaleTransform scale2 = (ScaleTransform)BirdEyesImage.RenderTransform;
            scale1.ScaleX = scale1.ScaleX > 0 ? scale1.ScaleX * 1 : scale1.ScaleX * -1;
            scale1.ScaleY = scale1.ScaleY > 0 ? scale1.ScaleY * 1 : scale1.ScaleY * -1;
            scale2.ScaleX = scale2.ScaleX > 0 ? scale2.ScaleX * 1 : scale2.ScaleX * -1;
            scale2.ScaleY = scale2.ScaleY > 0 ? scale2.ScaleY * 1 : scale2.ScaleY * -1;
            BgImage.RenderTransform = scale1;
            BirdEyesImage.RenderTransform = scale2;
        }
        #endregion

        #region 给边界赋值 Angle = 0，90，180，270的情况
        /// <summary>
        /// At angle 0 the window extends right and down from its origin. An origin left of 0
        /// shortens the width by the overhang and pins both translates to 0: x = -10 with width 50
        /// gives width 40.
        /// </summary>
        private void Rotate0(Point point)
        {
            // X轴

            if (point.X < 0)
            {
                double canvasWidth = Canvas.Width + point.X;
                if (canvasWidth > 0)
                    Canvas.Width = Rect.Width = canvasWidth;
                else
                    Canvas.Width = Rect.Width = 0;

                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = 0;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = 0;
                    }
                }
            }
            else if (point.X + Canvas.Width > BgImage.Width)
            {
                // Right edge overhangs, so the width shrinks to the room left between the origin
                // and the thumbnail's right edge.
                double canvasWidth = BgImage.Width - point.X;
                if (canvasWidth > 0)
                    Canvas.Width = Rect.Width = canvasWidth;
                else
                    Canvas.Width = Rect.Width = 0;
            }
            // Y轴
            if (point.Y < 0)
            {
                double canvasHeight = Canvas.Height + point.Y;
                if (canvasHeight > 0)
                    Canvas.Height = Rect.Height = canvasHeight;
                else
                    Canvas.Height = Rect.Height = 0;
                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = 0;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = 0;
                    }
                }
            }
            else if (point.Y + Canvas.Height > BgImage.Height)
            {
                double canvasHeight = BgImage.Height - point.Y;
                if (canvasHeight > 0)
                    Canvas.Height = Rect.Height = canvasHeight;
                else
                    Canvas.Height = Rect.Height = 0;
            }
            // Final cap so the window is never larger than the thumbnail in either direction.
            if (Canvas.Width >= BgImage.Width)
            {
                Canvas.Width = Rect.Width = BgImage.Width;
            }
            if (Canvas.Height >= BgImage.Height)
            {
                Canvas.Height = Rect.Height = BgImage.Height;
            }
        }

        /// <summary>
        /// At 90 the Canvas is turned -90 degrees, so its height runs right from point.X and its
        /// width runs up from point.Y. The checks use those axes, and the image shell's swapped
        /// axes are reset.
        /// </summary>
        private void Rotate90(Point point)
        {
            // X轴
            if (point.X < 0)
            {
                double canvasWidth = Canvas.Height + point.X;
                if (canvasWidth > 0)
                    Canvas.Height = Rect.Height = canvasWidth;
                else
                    Canvas.Height = Rect.Height = 0;

                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = 0;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = 0;
                    }
                }
            }
            else if (point.X + Canvas.Height > BgImage.Width)
            {
                double canvasWidth = BgImage.Width - point.X;
                if (canvasWidth > 0)
                    Canvas.Height = Rect.Height = canvasWidth;
                else
                    Canvas.Height = Rect.Height = 0;
            }

            // Y轴
            if (point.Y > BgImage.Height)
            {
                // Origin below the thumbnail: the width shrinks by the overhang and the origin is
                // pinned to the bottom edge, BgImage.Height.
                double canvasHeight = point.Y - BgImage.Height;
                if (Canvas.Width > canvasHeight)
                    Canvas.Width = Rect.Width = Canvas.Width - canvasHeight;
                else
                    Canvas.Width = Rect.Width = 0;

                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = BgImage.Height;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = BgImage.Height;
                    }
                }
            }
            else if (point.Y - Canvas.Width < 0)
            {
                // The top end overhangs 0; the arithmetic leaves the width equal to point.Y, or 0
                // when point.Y is not positive.
                double canvasHeight = Canvas.Width - point.Y;
                if (point.Y > 0)
                    Canvas.Width = Rect.Width = Canvas.Width - canvasHeight;
                else
                    Canvas.Width = Rect.Width = 0;
            }
            // Caps the rotated window: the width runs along the thumbnail's height and the height
            // along its width.
            if (Canvas.Width >= BgImage.Height)
            {
                Canvas.Width = Rect.Width = BgImage.Height;
            }
            if (Canvas.Height >= BgImage.Width)
            {
                Canvas.Height = Rect.Height = BgImage.Width;
            }
        }

        /// <summary>
        /// At 180 the origin is the window's bottom-right corner, with width extending left and
        /// height extending up, so overhangs are checked past the right and bottom edges and below
        /// 0.
        /// </summary>
        private void Rotate180(Point point)
        {
            // X轴
            if (point.X > BgImage.Width)
            {
                // An overhang of at least the full width collapses the window to 0; otherwise the
                // width is reduced by it.
                double canvasWidth = point.X - BgImage.Width;
                if (canvasWidth > Canvas.Width)
                    Canvas.Width = Rect.Width = 0;
                else
                    Canvas.Width = Rect.Width = Canvas.Width - canvasWidth;


                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = BgImage.Width;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = BgImage.Width;
                    }
                }
            }
            else if (point.X - Canvas.Width < 0)
            {
                // Net result: the width becomes point.X, the room left of the origin, or 0 when
                // point.X is not positive.
                double canvasWidth = Canvas.Width - point.X;
                if (point.X > 0)
                    Canvas.Width = Rect.Width = Canvas.Width - canvasWidth;
                else
                    Canvas.Width = Rect.Width = 0;
            }

            // Y轴
            if (point.Y > BgImage.Height)
            {
                double canvasHeight = point.Y - BgImage.Height;
                if (canvasHeight > Canvas.Height)
                    Canvas.Height = Rect.Height = 0;
                else
                    Canvas.Height = Rect.Height = Canvas.Height - canvasHeight;

                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = BgImage.Height;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = BgImage.Height;
                    }
                }
            }
            else if (point.Y - Canvas.Height < 0)
            {
                double canvasHeight = Canvas.Height - point.Y;
                if (point.Y > 0)
                    Canvas.Height = Rect.Height = Canvas.Height - canvasHeight;
                else
                    Canvas.Height = Rect.Height = 0;
            }
            if (Canvas.Width >= BgImage.Width)
            {
                Canvas.Width = Rect.Width = BgImage.Width;
            }
            if (Canvas.Height >= BgImage.Height)
            {
                Canvas.Height = Rect.Height = BgImage.Height;
            }
        }

        /// <summary>
        /// At 270 the Canvas is turned +90 degrees on screen, so its width runs down from point.Y
        /// and its height runs left from point.X; the first block therefore checks Y even though it
        /// is labelled X.
        /// </summary>
        private void Rotate270(Point point)
        {
            // X轴
            if (point.Y < 0)
            {
                double canvasWidth = Canvas.Width + point.Y;
                if (canvasWidth > 0)
                    Canvas.Width = Rect.Width = canvasWidth;
                else
                    Canvas.Width = Rect.Width = 0;

                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = 0;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = 0;
                    }
                }
            }
            else if (point.Y + Canvas.Width > BgImage.Height)
            {
                double canvasWidth = BgImage.Height - point.Y;
                if (canvasWidth > 0)
                    Canvas.Width = Rect.Width = canvasWidth;
                else
                    Canvas.Width = Rect.Width = 0;
            }

            // Y轴
            if (point.X > BgImage.Width)
            {
                // Origin right of the thumbnail: the height shrinks by the overhang, the Canvas X
                // is pinned to BgImage.Width, and the image shell's Y is set to match.
                double canvasHeight = point.X - BgImage.Width;
                if (Canvas.Height > canvasHeight)
                    Canvas.Height = Rect.Height = Canvas.Height - canvasHeight;
                else
                    Canvas.Height = Rect.Height = 0;

                foreach (Transform tr in CanvasTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).X = BgImage.Width;
                    }
                }
                foreach (Transform tr in BirdImageShellTransformGroup.Children)
                {
                    if (tr is TranslateTransform)
                    {
                        ((TranslateTransform)tr).Y = BgImage.Width;
                    }
                }

            }
            else if (point.X - Canvas.Height < 0)
            {
                // canvasHeight is negative here, so adding it leaves the height equal to point.X,
                // the room left of the origin.
                double canvasHeight = point.X - Canvas.Height;
                if (point.X > 0)
                    Canvas.Height = Rect.Height = Canvas.Height + canvasHeight;
                else
                    Canvas.Height = Rect.Height = 0;
            }

            if (Canvas.Width >= BgImage.Height)
            {
                Canvas.Width = Rect.Width = BgImage.Height;
            }
            if (Canvas.Height >= BgImage.Width)
            {
                Canvas.Height = Rect.Height = BgImage.Width;
            }
        }
        #endregion
        #endregion

        #region 析构
        /// <summary>
        /// Has no body and does no cleanup; releasing is done by Dispose.
        /// </summary>
        ~BirdEyesViewControl()
        {
        }
        #endregion

        #region 释放
        /// <summary>
        /// Afterwards most public methods would dereference null fields, so the control should not
        /// be used again.
        /// </summary>
        public void Dispose()
        {
            this.RemoveEvent();
            // Runs before the images are nulled, because clearing Source triggers LoadSource,
            // which writes to BgImage and BirdEyesImage.
            this.Source = null;
            // Only the references are dropped; the elements stay in the Children collections of
            // this control.
            this.TopMainGrid = null;
            this.MainGrid = null;
            this.BgImage = null;
            this.BirdEyesImage = null;
            this.BgImageShell = null;
            this.BirdEyesImageShell = null;
            this.Rect = null;
            this.Canvas = null;
            this.Border = null;
            this.OutElement = null;
            this.InElement = null;
        }
        #endregion
    }
}
