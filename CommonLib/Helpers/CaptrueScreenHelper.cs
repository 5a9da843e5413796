/*
 * Saves a snapshot of a WPF element by rendering it into a 96-dpi Pbgra32 bitmap and encoding one
 * frame to a file. Any exception from rendering, encoding or writing yields false instead of
 * propagating.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CommonLib.Helpers
{
    public static class CaptrueScreenHelper
    {
        /// <summary>
        /// Renders the element at its size and saves it to path (PNG for .png, else JPEG).
        /// </summary>
        public static bool CaptureScreen(FrameworkElement element, string path)
        {
            try
            {
                // Sizes are truncated to whole pixels. An element not yet laid out has size zero,
                // which makes this constructor throw and the method return false.
                var bitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(element);
                // The extension is compared without case, so ".PNG" gives PNG, while ".bmp" or no
                // extension gives JPEG data.
                BitmapEncoder encoder = Path.GetExtension(path).ToLower() == ".png" ? new PngBitmapEncoder() : new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (var stream = File.Create(path))
                {
                    encoder.Save(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
