/*
 * Checks the image service's flip, rotate, resize and crop on a 40x20 BMP written by
 * Images.WriteBmp, reading results back pixel by pixel. The green top-left pixel shows where that
 * corner went, and the red and blue halves show which side ended where.
 */
using System.IO;
using ImageProcService;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// The image service on the image SDK stand-in, as VideoInstance loads it, on a picture the
    /// test draws: red left half, blue right half, a green top-left pixel.
    /// </summary>
    public class ImageTests
    {
        private static (ICmImageService service, string path) Picture(int width = 40, int height = 20)
        {
            ICmImageService service = new ImageProcService.CmImageService();
            service.Init(@"CamSDK\CmImage.dll");
            var path = Path.Combine(TestProgram.TempFolder(), "picture.bmp");
            Images.WriteBmp(path, width, height, (x, y) => x == 0 && y == 0 ? ((byte)0, (byte)255, (byte)0) : x < width / 2 ? ((byte)255, (byte)0, (byte)0) : ((byte)0, (byte)0, (byte)255));
            return (service, path);
        }

        [Fact]
        public void FlipMirrorsFlipsOrDoesBothAsTheVideoScreenAsks()
        {
            var (service, path) = Picture();
            // Code 1 mirrors left to right: green moves from (0, 0) to (39, 0) and the left edge
            // turns blue.
            Assert.True(service.FlipImage(path, 1));
            var (_, _, pixel) = Images.ReadBmp(path);
            Assert.Equal((0, 255, 0), pixel(39, 0));
            Assert.Equal((0, 0, 255), pixel(0, 5));

            // Code 0 then flips top to bottom, moving green to (39, 19); code -1 flips both ways
            // and brings it back to (0, 0).
            Assert.True(service.FlipImage(path, 0));
            Assert.Equal((0, 255, 0), Images.ReadBmp(path).pixel(39, 19));

            Assert.True(service.FlipImage(path, -1));
            Assert.Equal((0, 255, 0), Images.ReadBmp(path).pixel(0, 0));
        }

        [Fact]
        public void RotateTurnsThePictureClockwise()
        {
            var (service, path) = Picture();
            // Turning 90 degrees clockwise swaps the size to 20x40, moves the green corner to the
            // top-right (19, 0) and puts the blue right half along the bottom.
            Assert.True(service.RotateImage(path, 90));
            var (width, height, pixel) = Images.ReadBmp(path);
            Assert.Equal((20, 40), (width, height));
            Assert.Equal((0, 255, 0), pixel(19, 0));
            Assert.Equal((0, 0, 255), pixel(10, 39));
        }

        [Fact]
        public void ResizeRewritesThePictureAtTheGivenSize()
        {
            var (service, path) = Picture();
            // Shrinking to 10x6 keeps the halves: x 2 stays red and x 8 blue.
            service.ResizeImage(path, 10, 6);
            var (width, height, pixel) = Images.ReadBmp(path);
            Assert.Equal((10, 6), (width, height));
            Assert.Equal((255, 0, 0), pixel(2, 3));
            Assert.Equal((0, 0, 255), pixel(8, 3));
        }

        [Fact]
        public void CropKeepsTheAreaInsideTheFourCorners()
        {
            var (service, path) = Picture();
            var cropped = Path.Combine(Path.GetDirectoryName(path), "crop.bmp");
            // The eight numbers are four x, y corners, (21,2), (31,2), (21,12) and (31,12), giving
            // a 10x10 picture taken from the blue half.
            Assert.True(service.CroppingMulti(path, cropped, new[] { 21, 2, 31, 2, 21, 12, 31, 12 }));
            var (width, height, pixel) = Images.ReadBmp(cropped);
            Assert.Equal((10, 10), (width, height));
            Assert.Equal((0, 0, 255), pixel(0, 0));
        }
    }
}
