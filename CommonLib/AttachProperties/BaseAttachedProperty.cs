/*
 * Gives each subclass its own attached property named Value, with static get and set methods.
 * Every change to that property is passed to one shared instance of the subclass, first through
 * OnValueChanged and then through the ValueChanged delegate.
 */
using System;
using System.Windows;

namespace CommonLib.AttachProperties
{
    public abstract class BaseAttachedProperty<Parent, Property>
        where Parent : BaseAttachedProperty<Parent, Property>, new()
    {
        public static Parent Instance { get; private set; } = new Parent();

        /// <summary>
        /// The property is registered once for each closed generic type. Each subclass therefore
        /// has its own property, with a different owner type, even though every one is named Value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(Property), typeof(BaseAttachedProperty<Parent, Property>),
                new PropertyMetadata(new PropertyChangedCallback(OnValuePropertyChanged)));

        public static Property GetValue(DependencyObject obj) => (Property)obj.GetValue(ValueProperty);
        public static void SetValue(DependencyObject obj, Property value) => obj.SetValue(ValueProperty, value);

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Instance.OnValueChanged(d, e);
            Instance.ValueChanged(d, e);
        }

        public virtual void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) { }

        public Action<DependencyObject, DependencyPropertyChangedEventArgs> ValueChanged = new Action<DependencyObject, DependencyPropertyChangedEventArgs>((sender, e) => { });
    }
}
