// Stand-in for Gma.QrCodeNet: the types QRCodeHelper uses. The code matrix comes from QRCoder;
// the renderer draws it with System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }

    /// <summary>The symbol alone: QRCoder's module matrix without the quiet zone it holds around it.</summary>
    public class BitMatrix
    {
        private const int QRCoderQuietZone = 4;
        private readonly QRCodeData data;

        internal BitMatrix(QRCodeData data) => this.data = data;

        public int Width => data.ModuleMatrix.Count - 2 * QRCoderQuietZone;

        public bool this[int i, int j] => data.ModuleMatrix[j + QRCoderQuietZone][i + QRCoderQuietZone];
    }

    public class QrCode
    {
        internal QrCode(BitMatrix matrix) => Matrix = matrix;

        public BitMatrix Matrix { get; }
    }

    public class QrEncoder
    {
        private readonly ErrorCorrectionLevel level;

        public QrEncoder(ErrorCorrectionLevel errorCorrectionLevel) => level = errorCorrectionLevel;

        public QrCode Encode(string content)
        {
            using (var generator = new QRCodeGenerator())
                return new QrCode(new BitMatrix(generator.CreateQrCode(content, (QRCodeGenerator.ECCLevel)level)));
        }
    }
}

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
    public enum QuietZoneModules
    {
        Zero = 0,
        Two = 2,
        Four = 4
    }

    public struct DrawingSize
    {
        public DrawingSize(int codeWidth) => CodeWidth = codeWidth;

        public int CodeWidth { get; }
    }

    public class FixedModuleSize
    {
        private readonly int moduleSize;
        private readonly int quietZone;

        public FixedModuleSize(int moduleSize, QuietZoneModules quietZoneModules)
        {
            this.moduleSize = moduleSize;
            quietZone = (int)quietZoneModules;
        }

        internal int ModuleSize => moduleSize;
        internal int QuietZone => quietZone;

        public DrawingSize GetSize(int matrixWidth) => new DrawingSize((matrixWidth + 2 * quietZone) * moduleSize);
    }

    public class GraphicsRenderer
    {
        private readonly FixedModuleSize size;
        private readonly Brush dark;
        private readonly Brush light;

        public GraphicsRenderer(FixedModuleSize fixedModuleSize, Brush darkBrush, Brush lightBrush)
        {
            size = fixedModuleSize;
            dark = darkBrush;
            light = lightBrush;
        }

        public FixedModuleSize SizeCalculator => size;

        public void Draw(Graphics graphics, BitMatrix matrix)
        {
            int width = size.GetSize(matrix.Width).CodeWidth;
            graphics.FillRectangle(light, 0, 0, width, width);
            for (int i = 0; i < matrix.Width; i++)
                for (int j = 0; j < matrix.Width; j++)
                    if (matrix[i, j])
                        graphics.FillRectangle(dark, (i + size.QuietZone) * size.ModuleSize, (j + size.QuietZone) * size.ModuleSize, size.ModuleSize, size.ModuleSize);
        }

        public void WriteToStream(BitMatrix matrix, ImageFormat imageFormat, Stream stream, Point dpi)
        {
            int width = size.GetSize(matrix.Width).CodeWidth;
            using (var bitmap = new Bitmap(width, width))
            {
                bitmap.SetResolution(dpi.X, dpi.Y);
                using (var graphics = Graphics.FromImage(bitmap))
                    Draw(graphics, matrix);
                bitmap.Save(stream, imageFormat);
            }
            stream.Position = 0;
        }
    }
}
