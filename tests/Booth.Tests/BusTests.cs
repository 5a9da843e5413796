using System.Linq;
using BoothCenter.ViewModels;
using CmCaptureService.Model;
using CommonLib.Enums;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Events;
using Prism.Ioc;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// Messages over the one bus event, from their publishers to the handlers that act on them.
    /// </summary>
    [Collection("Camera")]
    public class BusTests
    {
        [Fact]
        public void LanguageChangeRenamesTheFilters()
        {
            var container = TestProgram.Container();
            var language = container.Resolve<LanguageInstance>();
            language.ChangeCurrentLanguage("en-us");
            var filters = container.Resolve<VideoFiltersPanelViewModel>();
            Assert.Equal("Normal", filters.FiltersCollection.First().Name);

            language.ChangeCurrentLanguage("fr-fr");

            Assert.Equal("Normale", filters.FiltersCollection.First().Name);
        }

        [Fact]
        public void ChangingTheCameraResetsTheFilterToNormal()
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            var filters = container.Resolve<VideoFiltersPanelViewModel>();
            filters.CurrentFilter = filters.FiltersCollection.Last();

            // As the video settings publish it when another camera or format is chosen.
            container.Resolve<IEventAggregator>().PublishVideoEvent(VideoEnum.ChangeVideo, new CameraDeviceModel(false));

            Assert.Equal(VideoFilterTypeEnum.Normal, filters.CurrentFilter.VideoFilterType);
        }
    }
}
