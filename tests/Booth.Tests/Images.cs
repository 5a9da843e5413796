/*
 * Builds and inspects picture files by hand with BinaryWriter and raw byte offsets, so tests need
 * no imaging library to make input or check output.
 */
using System.IO;

namespace Booth.Tests
{
    /// <summary>
    /// Writes and reads 24-bit BMP files, and reads the size of a JPEG, so tests can make pictures
    /// and check what the image code wrote.
    /// </summary>
    internal static class Images
    {
        public static void WriteBmp(string path, int width, int height, System.Func<int, int, (byte r, byte g, byte b)> pixel)
        {
            // Each BMP row is padded to a multiple of 4 bytes: a width of 10 gives 30 bytes of
            // pixels and a stride of 32.
            int stride = (width * 3 + 3) & ~3;
            using var w = new BinaryWriter(File.Create(path));
            w.Write((byte)'B'); w.Write((byte)'M'); w.Write(54 + stride * height); w.Write(0); w.Write(54);
            w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24);
            w.Write(0); w.Write(stride * height); w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
            // A positive height means bottom-up rows, so the row for y = height - 1 is written
            // first; each pixel goes out as blue, green, red.
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    var (r, g, b) = pixel(x, y);
                    w.Write(b); w.Write(g); w.Write(r);
                }
                for (int i = width * 3; i < stride; i++) w.Write((byte)0);
            }
        }

        /// <summary>Width, height and a function giving the (r, g, b) of a pixel.</summary>
        public static (int width, int height, System.Func<int, int, (byte r, byte g, byte b)> pixel) ReadBmp(string path)
        {
            var data = File.ReadAllBytes(path);
            int offset = System.BitConverter.ToInt32(data, 10), width = System.BitConverter.ToInt32(data, 18), height = System.BitConverter.ToInt32(data, 22);
            int stride = (width * 3 + 3) & ~3;
            return (width, System.Math.Abs(height), (x, y) =>
            {
                // A negative height marks a top-down file, where row y is stored as is.
                int row = height > 0 ? height - 1 - y : y;
                int i = offset + row * stride + x * 3;
                return (data[i + 2], data[i + 1], data[i]);
            });
        }

        public static (int width, int height) JpegSize(string path)
        {
            var d = File.ReadAllBytes(path);
            // Walks the segments after the 2-byte start marker; each has a 2-byte marker and a
            // big-endian length that counts its own two bytes, hence the skip of 2 + length.
            for (int i = 2; i + 8 < d.Length;)
            {
                int marker = d[i + 1], length = (d[i + 2] << 8) | d[i + 3];
                // Markers C0 to C2 are the baseline, extended and progressive frame headers, which
                // hold the height at i + 5 and the width at i + 7; no such header gives (0, 0).
                if (marker >= 0xC0 && marker <= 0xC2)
                    return ((d[i + 7] << 8) | d[i + 8], (d[i + 5] << 8) | d[i + 6]);
                i += 2 + length;
            }
            return (0, 0);
        }
    }
}
