using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace CommonLib.Controls
{
    /// <summary>
    /// Shows its content as a movable, resizable mask while IsShow is true. The content is adorned
    /// with a MaskingAdorner, shown exactly while the mask shows, so it must be a FrameworkElement
    /// with a Width, a Height and a MatrixTransform, inside a Grid; the adorner's close button
    /// sets IsShow to false.
    /// </summary>
    public class MaskingControl : ContentControl
    {
        public static readonly DependencyProperty IsShowProperty = DependencyProperty.Register(
            nameof(IsShow), typeof(bool), typeof(MaskingControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsShowChanged));

        private MaskingAdorner adorner;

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
            // Content shown for the first time joins the visual tree, and finds its adorner
            // layer, only in the layout pass that follows.
            control.Dispatcher.BeginInvoke(new Action(control.UpdateAdorner), DispatcherPriority.Loaded);
        }

        private void MaskingControl_Loaded(object sender, RoutedEventArgs e) => UpdateAdorner();

        private void UpdateAdorner()
        {
            if (adorner == null && IsShow && Content is FrameworkElement element)
            {
                var layer = AdornerLayer.GetAdornerLayer(element);
                if (layer == null) return;
                layer.Add(adorner = new MaskingAdorner(element));
            }
            if (adorner != null) adorner.Visibility = IsShow ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
