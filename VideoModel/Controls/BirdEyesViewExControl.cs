using CommonLib.Enums;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace VideoModel.Controls
{
    /// <summary>
    /// The video screen's surface: the camera picture (BgImage) with a DrawControl on top of it,
    /// both zoomed, panned and rotated together, and a BirdEyesViewControl overview in the corner
    /// that shows and moves the visible part while the picture is zoomed in.
    /// </summary>
    public class BirdEyesViewExControl : Grid
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(ImageSource), typeof(BirdEyesViewExControl), new PropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
            nameof(Angle), typeof(double), typeof(BirdEyesViewExControl), new PropertyMetadata(0d, OnAngleChanged));

        public static readonly DependencyProperty IsCanUndoProperty = DependencyProperty.Register(
            nameof(IsCanUndo), typeof(bool), typeof(BirdEyesViewExControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private const double MaxScale = 8;
        private readonly Grid stage = new Grid { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
        private readonly Image bgImage = new Image { Name = "BgImage", Stretch = Stretch.Fill, RenderTransformOrigin = new Point(0.5, 0.5) };
        private readonly ScaleTransform mirror = new ScaleTransform();
        private readonly ScaleTransform zoom = new ScaleTransform();
        private readonly RotateTransform rotate = new RotateTransform();
        private readonly TranslateTransform pan = new TranslateTransform();
        private readonly DrawControl drawControl = new DrawControl();
        private readonly BirdEyesViewControl overview = new BirdEyesViewControl
        {
            Width = 240,
            Height = 240,
            Margin = new Thickness(12),
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Bottom,
            Visibility = Visibility.Collapsed
        };
        private double frameWidth, frameHeight, baseWidth, baseHeight;
        private bool isShow = true;

        /// <summary>Raised when the user changes the zoom, with the new factor.</summary>
        public event Action<double> ScaleChangeEvent;

        /// <summary>Raised when the user activates this view.</summary>
        public event Action FocusEvent;

        public BirdEyesViewExControl()
        {
            ClipToBounds = true;
            Focusable = true;
            Background = Brushes.Black;
            bgImage.RenderTransform = mirror;
            stage.LayoutTransform = new TransformGroup { Children = { zoom, rotate } };
            stage.RenderTransform = pan;
            stage.Children.Add(bgImage);
            stage.Children.Add(drawControl);
            // No tool is chosen at first, so the picture is not drawn on.
            drawControl.IsHitTestVisible = false;
            Children.Add(stage);
            Children.Add(overview);
            drawControl.IsCanUndoEvent += value => Dispatcher.BeginInvoke(new Action(() => IsCanUndo = value));
            overview.RectMouseMoveSize += (model, sender) => Pan(model.OffsetX, model.OffsetY);
            SizeChanged += (s, e) => Apply();
            PreviewMouseDown += (s, e) => FocusEvent?.Invoke();
            MouseWheel += OnMouseWheel;
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        public bool IsCanUndo
        {
            get => (bool)GetValue(IsCanUndoProperty);
            set => SetValue(IsCanUndoProperty, value);
        }

        /// <summary>The zoom factor: 1 shows the whole fitted picture.</summary>
        public double Scale { get; private set; } = 1;

        /// <summary>Whether the overview may show (it shows only while zoomed in).</summary>
        public bool IsShow
        {
            get => isShow;
            set
            {
                isShow = value;
                UpdateOverviewVisibility();
            }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BirdEyesViewExControl)d;
            control.bgImage.Source = e.NewValue as ImageSource;
            control.overview.Source = e.NewValue as ImageSource;
        }

        private static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BirdEyesViewExControl)d;
            control.rotate.Angle = (double)e.NewValue;
            control.overview.Angle = (double)e.NewValue;
            control.AdaptiveSize(false);
        }

        /// <summary>The frame's size in pixels.</summary>
        public void SetSize(double width, double height)
        {
            frameWidth = width;
            frameHeight = height;
            overview.SetSize(width, height);
        }

        /// <summary>Whether the picture is turned a quarter, so that its width stands upright.</summary>
        public bool IsTurned => Math.Abs(Angle % 180) == 90;

        /// <summary>Fits (false) or fills (true) the frame into the view at zoom 1, centred.</summary>
        public void AdaptiveSize(bool fill)
        {
            if (frameWidth <= 0 || frameHeight <= 0 || ActualWidth <= 0 || ActualHeight <= 0) return;
            double shownWidth = IsTurned ? frameHeight : frameWidth, shownHeight = IsTurned ? frameWidth : frameHeight;
            double ratioX = ActualWidth / shownWidth, ratioY = ActualHeight / shownHeight;
            double ratio = fill ? Math.Max(ratioX, ratioY) : Math.Min(ratioX, ratioY);
            baseWidth = frameWidth * ratio;
            baseHeight = frameHeight * ratio;
            Scale = 1;
            pan.X = pan.Y = double.NaN;
            Apply();
            ScaleChangeEvent?.Invoke(Scale);
        }

        /// <summary>Zooms about the centre of the view; raises no event.</summary>
        public void SetZoom(double scale)
        {
            Zoom(scale, new Point(ActualWidth / 2, ActualHeight / 2));
        }

        /// <summary>Back to a fitted, unzoomed, unmirrored picture.</summary>
        public void DefaultParameter(double angle)
        {
            mirror.ScaleX = Math.Abs(mirror.ScaleX);
            mirror.ScaleY = Math.Abs(mirror.ScaleY);
            overview.RestoreMirrorAndFlip();
            rotate.Angle = angle;
            AdaptiveSize(false);
        }

        /// <summary>Mirrors (true) or flips (false) the picture as it is seen on screen.</summary>
        public void SetMirrorOrFlip(bool isMirror)
        {
            if (isMirror != IsTurned) mirror.ScaleX *= -1;
            else mirror.ScaleY *= -1;
            overview.SetMirrorAndFlip(isMirror);
        }

        /// <summary>
        /// Takes the keyboard focus unless it is already inside, such as in a text being typed;
        /// does not raise FocusEvent.
        /// </summary>
        public void FocusThis()
        {
            if (!IsKeyboardFocusWithin) Focus();
        }

        public void SetDrawType(DrawTypeEnum type)
        {
            drawControl.SetDrawType(type);
            // With no tool the picture is not drawn on.
            drawControl.IsHitTestVisible = type != DrawTypeEnum.None;
        }

        public void SetPenColor(Color color) => drawControl.SetPenColor(color);

        public void SetPenSize(int size) => drawControl.SetPenSize(size);

        public void SetPenOpacity(double opacity) => drawControl.SetPenOpacity(opacity);

        public void SetPenDisTime(int time) => drawControl.SetPenDisTime(time);

        public void SetRectType(RectBorderTypeEnum type) => drawControl.SetRectType(type);

        public void SetEraserType(EraserTypeEnum type) => drawControl.SetEraserType(type);

        public void SetEraserSize(int size) => drawControl.SetEraserSize(size);

        public void Undo() => drawControl.Undo();

        public void RemoveLasso() => drawControl.RemoveLasso();

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Zoom(Scale * (e.Delta > 0 ? 1.1 : 1 / 1.1), e.GetPosition(this));
            ScaleChangeEvent?.Invoke(Scale);
            e.Handled = true;
        }

        private void Zoom(double scale, Point anchor)
        {
            if (baseWidth <= 0) return;
            double newScale = Math.Max(1, Math.Min(MaxScale, scale));
            double factor = newScale / Scale;
            Scale = newScale;
            pan.X = anchor.X - (anchor.X - pan.X) * factor;
            pan.Y = anchor.Y - (anchor.Y - pan.Y) * factor;
            Apply();
        }

        private void Pan(double offsetX, double offsetY)
        {
            pan.X += offsetX;
            pan.Y += offsetY;
            Apply();
        }

        /// <summary>
        /// Scales the picture and its drawing for the zoom and keeps them covering the view
        /// (centred where smaller), then updates the overview. The stage keeps the frame's size,
        /// so strokes stay in frame pixels and follow the picture.
        /// </summary>
        private void Apply()
        {
            if (baseWidth <= 0) return;
            stage.Width = frameWidth;
            stage.Height = frameHeight;
            zoom.ScaleX = zoom.ScaleY = baseWidth * Scale / frameWidth;
            double shownWidth = (IsTurned ? baseHeight : baseWidth) * Scale, shownHeight = (IsTurned ? baseWidth : baseHeight) * Scale;
            pan.X = Clamp(pan.X, ActualWidth, shownWidth);
            pan.Y = Clamp(pan.Y, ActualHeight, shownHeight);
            UpdateOverviewVisibility();
            Dispatcher.BeginInvoke(new Action(UpdateOverview), DispatcherPriority.Loaded);
        }

        private static double Clamp(double offset, double view, double shown)
        {
            if (shown <= view || double.IsNaN(offset)) return (view - shown) / 2;
            return Math.Max(view - shown, Math.Min(0, offset));
        }

        private void UpdateOverviewVisibility()
        {
            overview.Visibility = isShow && Scale > 1.001 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UpdateOverview()
        {
            if (stage.ActualWidth <= 0 || ActualWidth <= 0 || frameWidth <= 0) return;
            overview.BirdMatrix_Event(new BirdEyesViewOutEventModel
            {
                OutElement = this,
                InElement = stage,
                SizePoint = new Point(baseWidth * Scale, baseHeight * Scale)
            });
        }
    }
}
