using BoothLeft.ViewModels;
using BoothLeft.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BoothLeft
{
    public class BoothLeftModule:IModule
    {
        /// <summary>
        /// Prism calls this once after the module loads; no setup is done here.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        { 
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<BoothLeftMenu>();
        }
    }
}
