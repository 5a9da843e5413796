/*
 * Encodes text as a QR code at error-correction level H with 9-pixel modules and a two-module
 * white border. The first two methods draw it into a square Bitmap and save a JPEG with a random
 * name on the desktop, returning that file path. The second of them also pastes a logo at the
 * center. The third renders to PNG in memory and returns a frozen WPF BitmapImage instead of a
 * file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;

namespace CommonLib
{
    public class QRCodeHelper
    {
        public static string CreateQRCode(string content)
        {

            // ImageFormat.Jpeg prints as "Jpeg", so the name is 32 hex digits from the dashless
            // Guid followed by ".Jpeg".
            string fileName = Guid.NewGuid().ToString().Replace("-", "") + "." + System.Drawing.Imaging.ImageFormat.Jpeg;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\" + fileName;
            int moduleSize = 9;
            QrEncoder encoder = new QrEncoder(ErrorCorrectionLevel.H);
            QrCode qrCode = encoder.Encode(content);
            GraphicsRenderer renderer = new GraphicsRenderer(new FixedModuleSize(moduleSize, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            // The width counts the matrix plus two quiet modules on each side, times the module
            // size. Example: a 21-module matrix gives (21 + 4) × 9 = 225 pixels, so the bitmap is
            // 225 × 225.
            DrawingSize dSize = renderer.SizeCalculator.GetSize(qrCode.Matrix.Width);
            using Bitmap img = new Bitmap(dSize.CodeWidth, dSize.CodeWidth);
            using var drawArea = System.Drawing.Graphics.FromImage(img);

            renderer.Draw(drawArea, qrCode.Matrix);
            // Saved as JPEG, as the file name says.
            img.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            return path;
        }

        public static string CreateQRCode(string content, string logoPath)
        {
            int moduleSize = 9;
            string fileName = Guid.NewGuid().ToString().Replace("-", "") + "." + System.Drawing.Imaging.ImageFormat.Jpeg;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\" + fileName;
            QrEncoder encoder = new QrEncoder(ErrorCorrectionLevel.H);
            QrCode qrCode = encoder.Encode(content);
            GraphicsRenderer renderer = new GraphicsRenderer(new FixedModuleSize(moduleSize, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            DrawingSize dSize = renderer.SizeCalculator.GetSize(qrCode.Matrix.Width);
            using Bitmap img = new Bitmap(dSize.CodeWidth, dSize.CodeWidth);
            using var drawArea = System.Drawing.Graphics.FromImage(img);
            renderer.Draw(drawArea, qrCode.Matrix);
            using Image logo = Image.FromFile(logoPath);
            // Centers the logo at its own pixel size. A logo larger than the code gives negative
            // offsets and is cropped at the edges. Level H error correction leaves the most spare
            // data to make up for the covered modules.
            Point location = new Point((img.Width - logo.Width) / 2, (img.Height - logo.Height) / 2);
            drawArea.DrawImage(logo, location.X, location.Y, logo.Width, logo.Height);
            img.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            return path;
        }

        public static BitmapImage CreateQRCodeByBitmapImage(string content)
        {
            int moduleSize = 9;
            QrEncoder encoder = new QrEncoder(ErrorCorrectionLevel.H);
            QrCode qrCode = encoder.Encode(content);
            GraphicsRenderer renderer = new GraphicsRenderer(new FixedModuleSize(moduleSize, QuietZoneModules.Two), Brushes.Black, Brushes.White);
            BitmapImage _image = new BitmapImage();
            using (Stream _stream = new MemoryStream())
            {
                // The Point gives the resolution written into the PNG, 96 × 96 DPI.
                renderer.WriteToStream(qrCode.Matrix, System.Drawing.Imaging.ImageFormat.Png, _stream, new System.Drawing.Point(96, 96));
                _image.BeginInit();
                _image.StreamSource = _stream;
                // OnLoad makes EndInit read the whole stream right away, so the image stays usable
                // after the using block disposes the stream; Freeze then lets other threads read
                // it.
                _image.CacheOption = BitmapCacheOption.OnLoad;
                _image.EndInit();
                _image.Freeze();
            }
            return _image;
        }

    }
}
