// Stand-in for Prism's Ioc namespace, on the Unity container: singletons, named registrations,
// unregistered concrete types built by constructor injection.
using System;
using Prism.Mvvm;
using Unity;
using Unity.Lifetime;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        object Resolve(Type type, string name);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
        IContainerRegistry RegisterSingleton(Type from, Type to);
        IContainerRegistry Register(Type from, Type to, string name);
    }

    public class UnityContainerExtension : IContainerProvider, IContainerRegistry
    {
        private readonly IUnityContainer container = new UnityContainer();

        public object Resolve(Type type) => container.Resolve(type);

        public object Resolve(Type type, string name) => container.Resolve(type, name);

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            container.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            container.RegisterType(from, to, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            container.RegisterType(from, to, name);
            return this;
        }
    }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry) => registry.RegisterSingleton(typeof(T), typeof(T));

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) => registry.RegisterInstance(typeof(T), instance);

        /// <summary>Registers a view for region navigation under its type name or the given name.</summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null)
            => registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null)
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            registry.RegisterForNavigation<TView>(name);
        }

        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry registry, string name = null)
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
        }

        public static void RegisterDialogWindow<TWindow>(this IContainerRegistry registry, string name) where TWindow : Services.Dialogs.IDialogWindow
            => registry.Register(typeof(Services.Dialogs.IDialogWindow), typeof(TWindow), name);
    }
}
