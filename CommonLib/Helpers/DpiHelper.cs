using System;
using System.Drawing;

namespace CommonLib.Helpers
{
    public static class DpiHelper
    {
        /// <summary>
        /// The screen's scale factor (1.0 at 96 dpi, 1.5 at 144 dpi); 1.0 when it cannot be read.
        /// </summary>
        public static double GetDPI()
        {
            try
            {
                using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX / 96.0;
                }
            }
            catch (Exception)
            {
                return 1.0;
            }
        }
    }
}
