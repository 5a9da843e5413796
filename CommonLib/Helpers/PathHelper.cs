using System;
using System.IO;

namespace CommonLib.Helpers
{
    /// <summary>
    /// Folders and new file names for photos, videos and temporary images.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// The default save folder, Pictures\SoftWareName; it is created if missing.
        /// </summary>
        public static string GetCurrentAlbumPath()
        {
            string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (string.IsNullOrEmpty(pictures))
                pictures = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Pictures");
            string name = ConfigurationHelper.Read("SoftWareName");
            string path = Path.Combine(pictures, string.IsNullOrEmpty(name) ? "Booth" : name);
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception)
            {
            }
            return path;
        }

        /// <summary>
        /// A .jpg path in folder, named after prefix, that no file holds yet.
        /// </summary>
        public static string GetNewPhotoName(string folder, string prefix)
        {
            return GetNewName(folder, prefix, ".jpg");
        }

        /// <summary>
        /// A path in folder, named after prefix, with the output format as extension (MP4 gives .mp4).
        /// </summary>
        public static string GetNewVideoName(string folder, string prefix, string format)
        {
            return GetNewName(folder, prefix, "." + format.ToLower());
        }

        /// <summary>
        /// A new .jpg path in the program's temporary folder.
        /// </summary>
        public static string CreateNewCurrentTempFilePath()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Booth");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + ".jpg");
        }

        private static string GetNewName(string folder, string prefix, string extension)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, prefix + extension);
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(folder, $"{prefix}_{i}{extension}");
            }
            return path;
        }
    }
}
