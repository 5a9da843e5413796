using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CmCaptureService;
using CmCaptureService.Model;
using HIDToolkit;
using Prism.Ioc;
using Services.Entity;
using Services.Instances;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// The camera service on the camera SDK stand-in. The SDK is one per process, so these run one
    /// after another.
    /// </summary>
    [Collection("Camera")]
    public class CameraTests
    {
        [Fact]
        public void DiscoveryListsEachCameraWithItsFormatsAndResolutions()
        {
            ICaptureService service = new CaptureService();
            Assert.True(service.Init());

            var camera = Assert.Single(service.GetDeviceList());

            Assert.Equal("Stub Document Camera", camera.DeviceName);
            Assert.Equal("2e5a", camera.DeviceVID);
            Assert.Equal("1234", camera.DevicePID);
            Assert.Equal(new[] { "MJPG", "YUY2" }, camera.Formats.Select(f => f.Format.ToString()));
            Assert.Equal("1920x1080", camera.CurrentResolution);
            Assert.Contains("640x480", camera.DeviceResolution);
        }

        [Fact]
        public void SnapshotOfTheOpenCameraIsWrittenAtItsResolution()
        {
            var container = TestProgram.Container();
            var videoInstance = container.Resolve<VideoInstance>();
            var camera = container.Resolve<ICaptureService>().GetDeviceList().First();
            camera.CurrentResolution = "1280x720";
            TestProgram.CloseCamera();
            Assert.True(videoInstance.OpenVideo(camera, 640, 480));

            var path = Path.Combine(TestProgram.TempFolder(), "shot.jpg");
            Assert.True(videoInstance.Capture(new StringBuilder(path, 260), 0));

            Assert.Equal((1280, 720), Images.JpegSize(path));
        }

        [Fact]
        public void UvcParameterSetIsReadBack()
        {
            var videoInstance = TestProgram.Container().Resolve<VideoInstance>();
            Assert.True(videoInstance.SetVideoParameter(new VideoParameterEntity { DeviceIndex = 0, Para1 = 0, Para2 = 1, Lvalue = 77, Flag = 2 }));

            var read = videoInstance.GetVideoParameter(0, 0, 1);

            Assert.Equal(77, read.Lvalue);
            Assert.Equal(2, read.Flag);
        }

        [DllImport("CamSDK\\UvcEuKey.dll")]
        private static extern void StubFireKey(int state);

        [Fact]
        public void CameraKeyPressReachesTheKeyHandler()
        {
            var service = new EUService();
            var states = new List<int>();
            service.OnKeyEvent += (state, vidPid, cs) => states.Add(state);
            service.RegisterEvent();

            StubFireKey(1);

            Assert.Equal(new[] { 1 }, states);
        }
    }
}
