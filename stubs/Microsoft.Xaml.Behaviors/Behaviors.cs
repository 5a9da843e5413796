// Stand-in for Microsoft.Xaml.Behaviors.Wpf: Behavior<T>, Interaction, EventTrigger and
// InvokeCommandAction, as the code and XAML use them.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class Behavior : Animatable, IAttachedObject
    {
        protected DependencyObject AssociatedObjectBase { get; private set; }

        /// <summary>
        /// Unlike the library, this does not check that the object is of the behavior's type and
        /// does not refuse a second attachment, so a wrong type shows up only when AssociatedObject
        /// is cast.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObjectBase = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObjectBase = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedObjectBase;
    }

    public abstract class TriggerAction : Animatable
    {
        public abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Actions), typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        /// <summary>
        /// Held in a dependency property, so the actions inherit the element's DataContext for their bindings.
        /// </summary>
        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        protected DependencyObject AssociatedObject { get; private set; }

        public virtual void Attach(DependencyObject dependencyObject) => AssociatedObject = dependencyObject;

        public virtual void Detach() => AssociatedObject = null;

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions) action.Invoke(parameter);
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>Runs its actions when the named event of the element it is attached to is raised.</summary>
    public class EventTrigger : TriggerBase
    {
        private EventInfo eventInfo;
        private Delegate handler;

        /// <summary>
        /// There is no default here, and Attach reads the name only once; the library's
        /// EventTrigger uses Loaded when no name is set and follows later changes to EventName.
        /// </summary>
        public string EventName { get; set; }

        public override void Attach(DependencyObject dependencyObject)
        {
            base.Attach(dependencyObject);
            eventInfo = dependencyObject.GetType().GetEvent(EventName)
                ?? throw new ArgumentException($"{dependencyObject.GetType().Name} has no event {EventName}.");
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            eventInfo.AddEventHandler(dependencyObject, handler);
        }

        public override void Detach()
        {
            eventInfo?.RemoveEventHandler(AssociatedObject, handler);
            base.Detach();
        }

        private void OnEvent(object sender, EventArgs e) => InvokeActions(e);
    }

    public class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool PassEventArgsToCommand { get; set; }

        public override void Invoke(object parameter)
        {
            var argument = CommandParameter ?? (PassEventArgsToCommand ? parameter : null);
            if (Command != null && Command.CanExecute(argument)) Command.Execute(argument);
        }
    }

    public class BehaviorCollection : FreezableCollection<Behavior>
    {
    }

    public class TriggerCollection : FreezableCollection<TriggerBase>
    {
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj) => GetCollection<BehaviorCollection>(obj, BehaviorsProperty);

        public static TriggerCollection GetTriggers(DependencyObject obj) => GetCollection<TriggerCollection>(obj, TriggersProperty);

        private static T GetCollection<T>(DependencyObject obj, DependencyProperty property) where T : Freezable, INotifyCollectionChanged, new()
        {
            if (obj.GetValue(property) is T existing) return existing;
            var collection = new T();
            obj.SetValue(property, collection);
            collection.CollectionChanged += (s, e) =>
            {
                foreach (IAttachedObject item in e.OldItems ?? new object[0]) item.Detach();
                foreach (IAttachedObject item in e.NewItems ?? new object[0]) item.Attach(obj);
            };
            return collection;
        }
    }
}
