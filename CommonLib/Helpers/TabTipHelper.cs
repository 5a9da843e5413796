using System;
using System.Diagnostics;
using System.IO;

namespace CommonLib.Helpers
{
    public static class TabTipHelper
    {
        /// <summary>
        /// Opens the Windows touch keyboard where it is installed; never throws.
        /// </summary>
        public static void OpenTabTip()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"microsoft shared\ink\TabTip.exe");
                if (File.Exists(path))
                {
                    Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
