/*
 * Copies a PasswordBox's Password into the value handled by PasswordExtensions.GetPassWord and
 * SetPassWord each time the box raises PasswordChanged. The handler is added on attach and removed
 * on detach.
 */
using CommonLib.Extensions;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace CommonLib.Behaviors
{
    public class PasswordBehavior : Behavior<PasswordBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PasswordChanged += AssociatedObject_PasswordChanged;
        }

        private void AssociatedObject_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var p = sender as PasswordBox;
            var pwd = PasswordExtensions.GetPassWord(p);
            // The stored value is written only when it differs from the box's Password, so an
            // equal value is never set again.
            if (p != null && p.Password != pwd)
            {
                PasswordExtensions.SetPassWord(p, p.Password);
            }

        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.PasswordChanged -= AssociatedObject_PasswordChanged;
        }
    }
}
