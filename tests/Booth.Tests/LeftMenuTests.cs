/*
 * Tests the left menu's view models and module on the test container: general settings flowing
 * into SettingInstance and LastSettingInstance, last settings surviving a restart through
 * lastsetting.xml, the video tab following the camera the video screen announces, and camera kinds
 * read from DevicePIDVIDEntitys.xml. Files written into the Configuration folder are deleted in
 * finally blocks, so later tests start without them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BoothLeft;
using BoothLeft.ViewModels;
using CmCaptureService;
using CmCaptureService.Model;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Events;
using Prism.Ioc;
using Services.Instances;
using Xunit;

namespace Booth.Tests
{
    [Collection("Camera")]
    public class LeftMenuTests
    {
        /// <summary>
        /// Builds the test container and switches to English before any view model is resolved.
        /// </summary>
        private static UnityContainerExtension Program()
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            return container;
        }

        [Fact]
        public void GeneralSettingsAreUsedAtOnceAndKeptForTheNextStart()
        {
            var container = Program();
            var general = container.Resolve<GeneralSettingViewModel>();
            var hideBar = new List<int>();
            container.Resolve<IEventAggregator>().GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(e =>
            {
                if (e.Entity is EventEntity ev && ev.EventAction == EventEnum.AutoHideBar) hideBar.Add(ev.Value);
            });

            // FileSaveType true maps to AlwaysAsk and FilePrefixType false to a user-set prefix;
            // the command publishes AutoHideBar once, with value 1.
            general.FileSaveType = true;
            general.FilePrefixType = false;
            general.PrefixValue = "Lesson";
            general.AutoHideBarWhenNotUse = true;
            general.AutoHideBarCommand.Execute(null);

            var setting = container.Resolve<SettingInstance>();
            Assert.Equal(SettingSaveTypeEnum.AlwaysAsk, setting.GetSaveType());
            Assert.Equal(SettingSavePrefixTypeEnum.UserSet, setting.GetSavePrefix());
            Assert.Equal("Lesson", setting.GetCurrentSavePrefix());
            // The same choices are also kept in the last settings, which a later start reads back.
            var last = container.Resolve<LastSettingInstance>().GetLastSetting();
            Assert.True(last.SaveType);
            Assert.False(last.FormatType);
            Assert.Equal("Lesson", last.CustomPrefix);
            Assert.True(last.AutoHideBar);
            Assert.Equal(new[] { 1 }, hideBar);
        }

        [Fact]
        public void SettingsSavedOnExitApplyAtTheNextStart()
        {
            var saved = new LastSettingInstance();
            var setting = saved.GetLastSetting();
            setting.Language = "fr-fr";
            setting.AutoHideBar = true;
            setting.Resolution = "1280x720";
            setting.FormatType = false;
            setting.CustomPrefix = "Lesson";
            setting.CompressionType = 2;
            // Saving writes lastsetting.xml under the Configuration folder; a new
            // LastSettingInstance reads it back, and the finally block deletes it so no other test
            // starts with these values.
            saved.SaveLastSetting(setting);
            try
            {
                var loaded = new LastSettingInstance().GetLastSetting();
                Assert.Equal("fr-fr", loaded.Language);
                Assert.True(loaded.AutoHideBar);
                Assert.Equal("1280x720", loaded.Resolution);

                // The program starts the left menu's module (its registrations name WPF views, so
                // they are left out here); no settings window is opened.
                var container = Program();
                new BoothLeftModule().OnInitialized(container);

                var service = container.Resolve<SettingInstance>();
                Assert.Equal(SettingSavePrefixTypeEnum.UserSet, service.GetSavePrefix());
                Assert.Equal("Lesson", service.GetCurrentSavePrefix());
                Assert.Equal(CompressionTypeEnum.High_Compression_Rate, service.GetCompression());
                // The ?. turns a missing audio device into a failed equality rather than a
                // NullReferenceException.
                Assert.Equal("Stub Microphone", container.Resolve<VideoInstance>().GetCurrentAudio()?.Name);
            }
            finally
            {
                File.Delete(System.AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\lastsetting.xml");
            }
        }

        [Fact]
        public void VideoTabShowsAndSetsTheCameraTheVideoScreenOpened()
        {
            var container = Program();
            var bus = container.Resolve<IEventAggregator>();
            var tab = container.Resolve<VideoSettingViewModel>();
            var camera = container.Resolve<ICaptureService>().GetDeviceList().First();
            // The camera named Other is announced first, so the real camera ends up at position 1
            // of the tab's list; CurrentDeviceIndex is checked against that position.
            bus.PublishVideoEvent(VideoEnum.DiscoveredDevice, new CameraDeviceModel(false) { DeviceIndex = 5, DeviceName = "Other" });
            bus.PublishVideoEvent(VideoEnum.DiscoveredDevice, camera);
            tab.IsOpenVideo = false; // as after a pick in the tab

            // As VideoViewModel.SetVideoSuccess announces it after an open or change.
            bus.PublishEvent(EventEnum.DeviceModel, new Dictionary<string, object> { { "eventmodel", camera } });

            // The DeviceModel announcement alone makes the tab take the camera, its resolution and
            // the open state again.
            Assert.Same(camera, tab.CurrentDevice);
            Assert.Equal(1, tab.CurrentDeviceIndex);
            Assert.Equal(camera.CurrentResolution, tab.CurrentResolution);
            Assert.True(tab.IsOpenVideo);
        }

        [Fact]
        public void KindOfACameraComesFromTheKindsFileByVidAndPidOrVid()
        {
            var kinds = System.AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\DevicePIDVIDEntitys.xml";
            // One entry matches by VID and PID, 2E5A,1234; the other by VID 2e5a alone.
            File.WriteAllText(kinds, "<DevicePIDVIDEntitys>" +
                "<DevicePIDVIDEntity><VIDPIDEntity><VIDPID>2E5A,1234</VIDPID></VIDPIDEntity><IsShowWhiteboard>true</IsShowWhiteboard></DevicePIDVIDEntity>" +
                "<DevicePIDVIDEntity><VIDPIDEntity><VIDPID>2e5a</VIDPID></VIDPIDEntity><IsShowVisualizer>true</IsShowVisualizer><IsShowGeneralVisualizer>true</IsShowGeneralVisualizer></DevicePIDVIDEntity>" +
                "</DevicePIDVIDEntitys>");
            try
            {
                var menu = Program().Resolve<BoothLeftMenuViewModel>();
                CameraDeviceModel Camera(string vid, string pid) => new CameraDeviceModel(false) { DeviceVID = vid, DevicePID = pid };

                // The VID and PID entry wins over the VID-only one, and case is ignored: 2e5a,1234
                // gives Whiteboard only.
                Assert.Equal(new[] { BoothLeftMenuViewModel.Whiteboard }, menu.GetKinds(Camera("2e5a", "1234")));
                // With PID 100F only the VID entry matches, giving both of its kinds in order; the
                // unlisted 046d falls back to UsbCamera.
                Assert.Equal(new[] { BoothLeftMenuViewModel.Visualizer, BoothLeftMenuViewModel.GeneralVisualizer }, menu.GetKinds(Camera("2E5A", "100F")));
                Assert.Equal(new[] { BoothLeftMenuViewModel.UsbCamera }, menu.GetKinds(Camera("046d", "0825")));
                // No camera is attached yet: no camera button shows.
                Assert.DoesNotContain(true, menu.PresentKinds.Values);
            }
            finally
            {
                File.Delete(kinds);
            }
        }
    }
}
