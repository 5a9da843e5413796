// Stand-in for Prism.DryIoc's PrismApplication: Prism's start-up order on the Unity container.
using System.Windows;
using System.Windows.Markup;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.DryIoc")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainerExtension();
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => container.Resolve(type));
            Container = container;
            var moduleCatalog = CreateModuleCatalog();
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.RegisterInstance(typeof(IContainerRegistry), container);
            container.RegisterInstance(typeof(IModuleCatalog), moduleCatalog);
            container.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            container.RegisterInstance(typeof(IRegionManager), new RegionManager(container));
            // Unlike Prism, this registers no default IDialogWindow, so only windows the
            // application registers can be resolved.
            container.RegisterSingleton(typeof(IDialogService), typeof(DialogService));
            RegisterTypes(container);
            var shell = CreateShell();
            MainWindow = shell;
            // Modules are set up here before the shell is shown, whereas Prism shows the shell
            // first and initializes modules after it.
            foreach (var moduleType in moduleCatalog.ModuleTypes)
            {
                var module = (IModule)container.Resolve(moduleType);
                module.RegisterTypes(container);
                module.OnInitialized(container);
            }
            shell?.Show();
        }

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual IModuleCatalog CreateModuleCatalog() => new DirectoryModuleCatalog { ModulePath = System.AppDomain.CurrentDomain.BaseDirectory };
    }
}
