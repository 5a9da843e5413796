// Stand-in for the vendor's Direct3D renderer (Renderer.Core). There is no Direct3D here, so a new
// D3DImageSource fails and the capture service takes its own software path.
using System;
using System.Windows.Media;

namespace Renderer.Core
{
    public enum FrameFormat
    {
        YUY2,
        H264
    }

    public class D3DImageSource : IDisposable
    {
        public D3DImageSource()
        {
            throw new NotSupportedException("Direct3D is not available.");
        }

        public ImageSource ImageSource => null;

        public bool SetupSurface(int width, int height, FrameFormat format) => false;

        public void Render(IntPtr data) { }

        public void Dispose() { }
    }
}
