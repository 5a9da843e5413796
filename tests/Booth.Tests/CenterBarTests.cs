/*
 * Drives the centre bar's view models (filters, adjustments, capture panel and menu) and checks
 * what reaches the open camera or the one BaseEvent bus. Bus subscribers are added before anything
 * is commanded, so every message a test causes is recorded in the order it was published.
 */
using System.Collections.Generic;
using System.Linq;
using BoothCenter.ViewModels;
using CmCaptureService;
using CommonLib.Enums;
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
    /// <summary>
    /// The centre tool bar's panels, with a camera open as the program opens it.
    /// </summary>
    [Collection("Camera")]
    public class CenterBarTests
    {
        /// <summary>
        /// Closes any camera an earlier test left open before opening the first discovered one at
        /// 1920x1080; English is chosen so the texts match the asserted labels.
        /// </summary>
        private static (UnityContainerExtension container, VideoInstance video) OpenCamera()
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            var video = container.Resolve<VideoInstance>();
            var camera = container.Resolve<ICaptureService>().GetDeviceList().First();
            TestProgram.CloseCamera();
            Assert.True(video.OpenVideo(camera, 1920, 1080));
            return (container, video);
        }

        [Fact]
        public void ChosenFilterIsAppliedToTheOpenCamera()
        {
            var (container, video) = OpenCamera();
            var filters = container.Resolve<VideoFiltersPanelViewModel>();
            Assert.Equal(8, filters.FiltersCollection.Count);

            filters.CurrentFilter = filters.FiltersCollection.Single(f => f.VideoFilterType == VideoFilterTypeEnum.YellowOnBlue);
            // The filter reaches the camera once the selection-changed command runs on the chosen
            // CurrentFilter; GetAssistedReading(0) then reads it back as the enum value.
            filters.SelectionVideoFilterChangedCommand.Execute(null);

            Assert.Equal(VideoFilterTypeEnum.YellowOnBlue, video.GetAssistedReading(0));
        }

        [Fact]
        public void BrightnessSetInTheAdjustmentsReachesTheCameraAndIsShownAgain()
        {
            var (container, video) = OpenCamera();
            // The setter alone carries the value to the camera: GetVideoParameter(0, 0, 0).Lvalue
            // reads 200, and the panel resolved again reports 200.
            container.Resolve<AdjustmentPanelViewModel>().BrightnessValue = 200;

            Assert.Equal(200, video.GetVideoParameter(0, 0, 0).Lvalue);
            Assert.Equal(200, container.Resolve<AdjustmentPanelViewModel>().BrightnessValue);
        }

        [Fact]
        public void RotateTurnsOnFromTheAngleACameraChangeSet()
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            var bus = container.Resolve<IEventAggregator>();
            var angles = new List<double>();
            // Records only SetAngle adjustments, so the list holds each angle sent, whether by the
            // panel or by the test.
            bus.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(e =>
            {
                if (e.Entity is AdjustmentEntity a && a.AdjustmentAction == AdjustmentEnum.SetAngle) angles.Add(a.Value);
            });
            var panel = container.Resolve<AdjustmentPanelViewModel>();

            panel.RotateCommand.Execute(null);
            // The video screen sets the angle back when another camera opens.
            bus.PublishAdjustmentEvent(AdjustmentEnum.SetAngle, new Dictionary<string, object> { { "id", System.Guid.Empty }, { "value", 0d } });
            panel.RotateCommand.Execute(null);

            Assert.Equal(new[] { 90d, 0d, 90d }, angles);
        }

        [Fact]
        public void FreezeButtonAndTouchPanelKeysReachTheirActions()
        {
            var (container, video) = OpenCamera();
            var bus = container.Resolve<IEventAggregator>().GetEvent<Event.BaseEvent<BaseEntity>>();
            var sent = new List<object>();
            // Freeze values, (action, value) pairs for adjustments and (action, seconds, cut type)
            // triples for shots all go into one list, keeping their order across kinds.
            bus.Subscribe(e =>
            {
                if (e.Entity is EventEntity { EventAction: EventEnum.SetFreeze } freeze)
                {
                    sent.Add(freeze.Value);
                    video.FreezeVideo(freeze.Value); // as the video screen hands it on
                }
                if (e.Entity is AdjustmentEntity adjustment) sent.Add((adjustment.AdjustmentAction, adjustment.Value));
                if (e.Entity is ShotEntity shot) sent.Add((shot.ShotAction, shot.Seconds, shot.CutType));
            });
            var menu = container.Resolve<BoothCenterMenuViewModel>();
            // Built before the keys are sent; nothing below uses them directly.
            container.Resolve<AdjustmentPanelViewModel>();
            container.Resolve<CaptruePanelViewModel>();
            void Key(ReceiveTypeEnum key) => bus.Publish(new BaseEntity { Action = ActionEnum.SetCH9323Data, Entity = new ReceiveEntity { ReceiveTypeEnum = key } });

            // The first freeze sends 1 and stops rendering; the Freeze key then sends 0 and
            // rendering resumes; the menu's next freeze sends 1.
            menu.FreezeCommand.Execute(null);
            Assert.False(video.GetCurrentVideo().isRendering); // frames are dropped: frozen
            Key(ReceiveTypeEnum.Freeze);
            Assert.True(video.GetCurrentVideo().isRendering);
            menu.FreezeCommand.Execute(null);
            // Another camera opens and runs, as the video screen then tells.
            TestProgram.CloseCamera();
            Assert.True(video.OpenVideo(video.GetCurrentVideo(), 1920, 1080));
            container.Resolve<IEventAggregator>().PublishEvent(EventEnum.DeviceModel, new Dictionary<string, object> { { "eventmodel", video.GetCurrentVideo() } });
            // After the camera reopens and the DeviceModel announcement, the menu sends 1 again
            // rather than 0, so its freeze state starts over for the new camera.
            menu.FreezeCommand.Execute(null);
            Assert.False(video.GetCurrentVideo().isRendering);
            // Zoom goes from 1 to 2 and back to 1; the second ZoomOut still sends 1, so zoom does
            // not drop below 1.
            Key(ReceiveTypeEnum.ZoomIn);
            Key(ReceiveTypeEnum.ZoomOut);
            Key(ReceiveTypeEnum.ZoomOut);
            Key(ReceiveTypeEnum.Angle);
            // The Capture key asks for a plain shot: 0 seconds and cut type 0.
            Key(ReceiveTypeEnum.Capture);

            Assert.Equal(new object[]
            {
                1, 0, 1, 1, (AdjustmentEnum.SetZoom, 2d), (AdjustmentEnum.SetZoom, 1d), (AdjustmentEnum.SetZoom, 1d),
                (AdjustmentEnum.SetAngle, 90d), (ShotEnum.Capture, 0, 0)
            }, sent);
        }

        [Fact]
        public void CapturePanelAsksForTheShotsTheVideoScreenTakes()
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            var shots = new List<ShotEntity>();
            container.Resolve<IEventAggregator>().GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(e =>
            {
                if (e.Action == ActionEnum.Shot) shots.Add((ShotEntity)e.Entity);
            });
            var panel = container.Resolve<CaptruePanelViewModel>();
            Assert.Equal(("Single auto cropping", "Multiple auto cropping"), (panel.SingleCrop, panel.MultipleCrop));

            // Command parameters are strings: "5" becomes a 5-second timed capture, and
            // CropCommand's "2" becomes cut type 2 with no delay.
            panel.CaptureCommand.Execute("5");
            panel.CropCommand.Execute("2");
            panel.SelectAreaCommand.Execute(null);

            Assert.Equal((ShotEnum.Capture, 5, 0), (shots[0].ShotAction, shots[0].Seconds, shots[0].CutType));
            Assert.Equal((ShotEnum.Capture, 0, 2), (shots[1].ShotAction, shots[1].Seconds, shots[1].CutType));
            Assert.Equal(ShotEnum.SelectAreaCapture, shots[2].ShotAction);
        }
    }
}
