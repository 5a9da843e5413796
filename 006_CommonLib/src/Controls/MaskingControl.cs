using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CommonLib.Controls
{
    /// <summary>
    /// Shows its content as a movable, resizable mask while IsShow is true. The content is adorned
    /// with a MaskingAdorner once loaded, so it must be a FrameworkElement with a Width, a Height
    /// and a MatrixTransform, inside a Grid; the adorner's close button sets IsShow to false.
    /// </summary>
    public class MaskingControl : ContentControl
    {
        public static readonly DependencyProperty IsShowProperty = DependencyProperty.Register(
            nameof(IsShow), typeof(bool), typeof(MaskingControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsShowChanged));

        private bool adorned;

        public MaskingControl()
        {
            Visibility = Visibility.Collapsed;
            Loaded += MaskingControl_Loaded;
        }

        public bool IsShow
        {
            get => (bool)GetValue(IsShowProperty);
            set => SetValue(IsShowProperty, value);
        }

        private static void OnIsShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (MaskingControl)d;
            control.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
            control.AddAdorner();
        }

        private void MaskingControl_Loaded(object sender, RoutedEventArgs e) => AddAdorner();

        private void AddAdorner()
        {
            if (adorned || !IsShow || !(Content is FrameworkElement element)) return;
            var layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null) return;
            layer.Add(new MaskingAdorner(element));
            adorned = true;
        }
    }
}
