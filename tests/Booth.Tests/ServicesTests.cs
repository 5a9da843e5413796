/*
 * Checks the order VideoInstance.GetOrderList gives a mixed list of camera models built only from
 * a name and a VID.
 */
using System.Collections.Generic;
using System.Linq;
using CmCaptureService.Model;
using Prism.Ioc;
using Services.Instances;
using Xunit;

namespace Booth.Tests
{
    [Collection("Camera")]
    public class ServicesTests
    {
        private static CameraDeviceModel Camera(string name, string vid) => new CameraDeviceModel(false) { DeviceName = name, DeviceVID = vid };

        [Fact]
        public void OwnCamerasComeFirstThenEachGroupByKindOfCamera()
        {
            var videoInstance = TestProgram.Container().Resolve<VideoInstance>();
            var devices = new List<CameraDeviceModel>
            {
                Camera("USB Camera", "046d"),
                Camera("Document Camera", "2E5A"),
                Camera("Integrated Webcam", "0c45"),
                Camera("Visualizer", "2e5a"),
                Camera("IFPD Visualizer", "2e5a"),
                Camera("Whiteboard", "046d"),
            };

            var ordered = videoInstance.GetOrderList(devices).Select(d => d.DeviceName);

            // The three VID 2e5a cameras, matched in either case, come first as IFPD Visualizer,
            // Visualizer, Document Camera; the rest follow as Whiteboard, USB Camera, Integrated
            // Webcam, neither group in input order. A null list gives an empty result.
            Assert.Equal(new[] { "IFPD Visualizer", "Visualizer", "Document Camera", "Whiteboard", "USB Camera", "Integrated Webcam" }, ordered);
            Assert.Empty(videoInstance.GetOrderList(null));
        }
    }
}
