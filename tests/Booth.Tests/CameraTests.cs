using System.IO;
using System.Linq;
using System.Text;
using CmCaptureService;
using Prism.Ioc;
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
            // The snapshot follows the device model's CurrentResolution, not the 640 by 480 passed
            // to OpenVideo: the JPEG below comes out 1280x720.
            camera.CurrentResolution = "1280x720";
            TestProgram.CloseCamera();
            Assert.True(videoInstance.OpenVideo(camera, 640, 480));

            var path = Path.Combine(TestProgram.TempFolder(), "shot.jpg");
            // The buffer carries the target path in; 0 asks for a plain shot.
            Assert.True(videoInstance.Capture(new StringBuilder(path, 260), 0));

            Assert.Equal((1280, 720), Images.JpegSize(path));
        }

        [Fact]
        public void CropShotPutsTheCameraInTheCropModeForThatShotOnly()
        {
            var container = TestProgram.Container();
            var videoInstance = container.Resolve<VideoInstance>();
            var camera = container.Resolve<ICaptureService>().GetDeviceList().First();
            TestProgram.CloseCamera();
            Assert.True(videoInstance.OpenVideo(camera, 640, 480));
            var folder = TestProgram.TempFolder();

            // The video screen's multiple auto-crop, as CaptureImage calls it.
            var buffer = new StringBuilder(Path.Combine(folder, "crop.jpg"), 1024);
            // A crop count of 2 writes two pictures and replaces the buffer's text with their two
            // paths joined by a semicolon, so this buffer is given room for 1024 characters.
            Assert.True(videoInstance.Capture(buffer, 2));
            var paths = buffer.ToString().Split(';');
            Assert.Equal(2, paths.Length);
            Assert.All(paths, path => Assert.Equal((240, 240), Images.JpegSize(path)));

            // Back out of the crop mode, a shot is one picture again.
            var plain = Path.Combine(folder, "plain.jpg");
            var plainBuffer = new StringBuilder(plain, 1024);
            Assert.True(videoInstance.Capture(plainBuffer, 0));
            // With 0 the buffer comes back holding just the path it was given.
            Assert.Equal(plain, plainBuffer.ToString());
        }
    }
}
