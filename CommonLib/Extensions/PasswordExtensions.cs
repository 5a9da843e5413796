using System.Windows;
using System.Windows.Controls;

namespace CommonLib.Extensions
{
    /// <summary>
    /// The attached PassWord property that PasswordBehavior keeps equal to a PasswordBox's
    /// Password, so a view model can bind to it.
    /// </summary>
    public static class PasswordExtensions
    {
        public static readonly DependencyProperty PassWordProperty = DependencyProperty.RegisterAttached(
            "PassWord", typeof(string), typeof(PasswordExtensions),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPassWordChanged));

        public static string GetPassWord(DependencyObject obj) => (string)obj.GetValue(PassWordProperty);

        public static void SetPassWord(DependencyObject obj, string value) => obj.SetValue(PassWordProperty, value);

        /// <summary>
        /// A value set from the view model (null as "") is shown in the PasswordBox.
        /// </summary>
        private static void OnPassWordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var value = (string)e.NewValue ?? string.Empty;
            if (d is PasswordBox box && box.Password != value)
                box.Password = value;
        }
    }
}
