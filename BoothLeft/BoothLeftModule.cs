using BoothLeft.ViewModels;
using BoothLeft.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BoothLeft
{
    public class BoothLeftModule:IModule
    {
        /// <summary>
        /// Prism calls this once after the module loads. The settings window's pages load the
        /// saved settings and the microphone into the services here, at start-up; the window
        /// shows the same view models when it is opened.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        { 
            containerProvider.Resolve<GeneralSettingViewModel>();
            containerProvider.Resolve<VideoSettingViewModel>();
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<BoothLeftMenu>();
            containerRegistry.RegisterSingleton<GeneralSettingViewModel>();
            containerRegistry.RegisterSingleton<VideoSettingViewModel>();
        }
    }
}
