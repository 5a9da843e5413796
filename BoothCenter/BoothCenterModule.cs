/*
 * Prism module that registers the BoothCenterMenu view for region navigation and does no work when
 * the module is initialized.
 */
using BoothCenter.Views;
using CommonLib;
using Prism.Ioc;
using Prism.Modularity;
using Services;

namespace BoothCenter
{
    public class BoothCenterModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<BoothCenterMenu>();
        }
    }
}
