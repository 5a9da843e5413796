using System;
using System.Diagnostics;
using System.IO;

namespace CommonLib.Helpers
{
    public static class FFmpegHelper
    {
        /// <summary>
        /// Writes the first frame of the video to imagePath with an ffmpeg executable (beside the
        /// program or on the path) and returns imagePath; "" when that fails.
        /// </summary>
        public static string GetVideoFirstFrame(string videoPath, string imagePath)
        {
            try
            {
                string local = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");
                var info = new ProcessStartInfo(File.Exists(local) ? local : "ffmpeg")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true
                };
                foreach (var argument in new[] { "-y", "-i", videoPath, "-frames:v", "1", imagePath })
                    info.ArgumentList.Add(argument);
                using (var process = Process.Start(info))
                {
                    process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode == 0 && File.Exists(imagePath) ? imagePath : string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
