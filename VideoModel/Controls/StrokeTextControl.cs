/*
 * Editable text placed on the drawing surface: a Grid holding a transparent 10×10 marker rectangle
 * and a borderless multi-line TextBox. Focus changes on the box are forwarded as InputGotFocus and
 * InputLostFocus, and gaining focus also opens the on-screen keyboard helper. The formatting
 * toolbar is attached as an adorner to the marker rectangle, so AddTools and RemoveTools both work
 * through that rectangle's adorner layer. Rotate, Translate, Scale and MirrorAndFlip add to the
 * grid's matrix render transform. Rotate and Scale also give the marker the opposite rotation and
 * the inverse scale.
 */
using CommonLib.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoModel.Controls
{
    public class StrokeTextControl : Grid
    {
        TextBox InputBox;
        /// <summary>
        /// Anchor for the toolbar adorner; its own render transform is adjusted by the rotate and
        /// scale methods.
        /// </summary>
        Rectangle PositionRect;
        public delegate void LostFocusHandler(object sender);
        public event LostFocusHandler InputLostFocus = null;
        public delegate void GotFocusHandler(object sender);
        public event GotFocusHandler InputGotFocus = null;
        public StrokeTextControl()
        {
            // Every transform method casts RenderTransform to MatrixTransform, so it must remain a
            // MatrixTransform.
            RenderTransform = new MatrixTransform();
            PositionRect = new Rectangle()
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Width = 10,
                Height = 10,
                RenderTransform = new MatrixTransform(),
                Fill = Brushes.Transparent
            };

            // These defaults are what the toolbar's initial sync reads back when it opens.
            InputBox = new TextBox()
            {
                MinWidth = 50,
                MinHeight = 30,
                MaxWidth = 980,
                Margin = new Thickness(2),
                AcceptsReturn = true,
                TextWrapping = TextWrapping.Wrap,
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                FontSize = 36,
                FontFamily = new FontFamily("Arial"),
                FontStyle = FontStyles.Normal,
                FontWeight = FontWeights.Normal,
                TextDecorations = null,
                Foreground = new BrushConverter().ConvertFromString("#FFFF0000") as SolidColorBrush,
                Text = "TEXT",
                RenderTransform = new MatrixTransform(),
                Style = FindResource("StrokeTextBoxStyle") as Style
            };

            InputBox.GotFocus += InputBox_GotFocus;
            InputBox.LostFocus += InputBox_LostFocus;
            Children.Add(PositionRect);
            Children.Add(InputBox);
        }

        private void InputBox_LostFocus(object sender, RoutedEventArgs e)
        {
            InputLostFocus?.Invoke(this);
        }

        /// <summary>
        /// 获得焦点时打开输入法
        /// </summary>
        private void InputBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TabTipHelper.OpenTabTip();
            InputGotFocus?.Invoke(this);
        }
        protected override void OnStylusDown(StylusDownEventArgs e)
        {
            // Focusable is set first because Focus has no effect on a non-focusable element.
            // Marking the event handled keeps the stylus press from reaching ancestors.
            InputBox.Focusable = true;
            InputBox.Focus();
            e.Handled = true;
        }
        public void FocusInputBox()
        {
            // Lets code focus the box without a stylus press, with the same Focusable step.
            InputBox.Focusable = true;
            InputBox.Focus();
        }
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(StrokeTextControl), new PropertyMetadata(string.Empty));
        public string Text
        {
            get { return InputBox.Text; }
            // The getter reads the TextBox directly. The dependency property is written only by
            // this setter, so typing in the box does not update TextProperty.
            set { InputBox.Text=value;SetValue(TextProperty,value); }
        }
        public static readonly DependencyProperty StrokeVisualProperty = DependencyProperty.Register("StrokeVisual", typeof(object), typeof(StrokeTextControl));
        /// <summary>
        /// An untyped slot for an associated stroke visual; this control only stores it and never
        /// reads it.
        /// </summary>
        public object StrokeVisual
        {
            get { return GetValue(StrokeVisualProperty); }
            set { SetValue(StrokeVisualProperty, value); }
        }

        /// <summary>
        /// Adds the toolbar only when the marker has no adorners yet, so repeated calls do not
        /// stack toolbars. Nothing happens if the marker has no adorner layer. The passed control
        /// is the one the adorner positions the toolbar against.
        /// </summary>
        public void AddTools(StrokeTextControl strokeTextControl)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(PositionRect);
            if (layer != null)
            {
                var layerChildren = layer.GetAdorners(PositionRect);
                if (layerChildren != null && layerChildren.Length > 0)
                    return;
                layer.Add(new StrokeTextAdroner(PositionRect, InputBox, strokeTextControl));
            }
        }
        /// <summary>
        /// Removes every adorner on the marker, the toolbar included.
        /// </summary>
        public void RemoveTools()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(PositionRect);
            if (layer != null)
            {
                var layerChildren = layer.GetAdorners(PositionRect);
                if (layerChildren != null)
                {
                    foreach (var child in layerChildren)
                    {
                        layer.Remove(child);
                    }
                }
            }
        }
        public void Rotate(double angle, double centerX, double centerY)
        {
            var matrix = RenderTransform.Value;
            // RotateAt appends to the existing matrix, so the center is given in the parent's
            // coordinates.
            matrix.RotateAt(angle, centerX, centerY);
            (RenderTransform as MatrixTransform).Matrix = matrix;

            var rectMatrix = PositionRect.RenderTransform.Value;
            // The marker is rotated back by the same angle about its own origin.
            rectMatrix.Rotate(-angle);
            (PositionRect.RenderTransform as MatrixTransform).Matrix = rectMatrix;
        }
        public void Translate(double offsetX, double offsetY)
        {
            var matrix = RenderTransform.Value;
            matrix.Translate(offsetX, offsetY);
            (RenderTransform as MatrixTransform).Matrix = matrix;
        }
        public void Scale(double scaleX, double scaleY, double offsetX, double offsetY)
        {
            var matrix = RenderTransform.Value;
            matrix.ScaleAt(scaleX, scaleY, offsetX, offsetY);
            (RenderTransform as MatrixTransform).Matrix = matrix;

            var rectMatrix = PositionRect.RenderTransform.Value;
            // The marker gets the inverse factors; for example, scaling the control by 2 scales
            // the marker by 0.5. A factor of 0 would give infinity.
            rectMatrix.Scale(1 / scaleX, 1 / scaleY);
            (PositionRect.RenderTransform as MatrixTransform).Matrix = rectMatrix;
        }
        public void MirrorAndFlip(double scaleX, double scaleY, double offsetX, double offsetY)
        {
            var matrix = RenderTransform.Value;
            matrix.ScaleAt(scaleX, scaleY, offsetX, offsetY);
            (RenderTransform as MatrixTransform).Matrix = matrix;

            var rectMatrix = PositionRect.RenderTransform.Value;
            // Unlike Scale, the marker receives the same factors rather than their inverse. For a
            // pure flip of -1 the two coincide, since 1 / -1 is -1.
            rectMatrix.Scale(scaleX, scaleY);
            (PositionRect.RenderTransform as MatrixTransform).Matrix = rectMatrix;
        }
    }
}
