using Prism.Ioc;
using Prism.Modularity;
using VideoModel.ViewModels;
using VideoModel.Views;

namespace VideoModel
{
    public class VideoModelModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The main window navigates its content region to the video screen by this name.
            containerRegistry.RegisterForNavigation<MainVideo, VideoViewModel>("MainVideo");
        }
    }
}
