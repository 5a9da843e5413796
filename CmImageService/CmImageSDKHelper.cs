/*
 * Loads a native image library at run time and exposes its exports as static methods. Each method
 * looks up the export of its own name and calls it through a matching cdecl delegate.
 * InitCmImageHelper must succeed first; until then every call throws InvalidOperationException.
 * Images are passed around as IntPtr handles, and mcvReleaseImage takes one back.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CmImageService
{
    /// <summary>
    /// Binds the native image library whose path Init is given; the functions are looked up by
    /// name in that library once it is loaded.
    /// </summary>
    internal static class CmImageSDKHelper
    {
        /// <summary>
        /// CharSet.Ansi marshals the string and StringBuilder arguments of these delegates as 8-bit
        /// strings in the system code page.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate IntPtr LoadImageFn(string path);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate bool SaveImageFn(string path, IntPtr img, int x, int y, int quality, bool gray);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ReleaseImageFn(IntPtr img);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr KeystoneCorrectionFn(IntPtr img, [In] CmImageModel.MPoint[] points);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr CutR2Fn(IntPtr img, IntPtr rectR);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr ResizeFn(IntPtr img, int width, int height, int mode, int interpolation);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr RotateImageFn(IntPtr img, float angle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate bool FlipFn(IntPtr img, int mode);
        /// <summary>
        /// The angle is passed by reference so the native function can write the detected angle
        /// back into the caller's variable.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int DetectRectFn(IntPtr img, ref float angle, IntPtr points, IntPtr rectIn);
        /// <summary>
        /// The native side writes into the StringBuilder's buffer, whose size is set by its
        /// capacity. The caller must reserve enough room before the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int DetectRectMulti2Fn(IntPtr img, StringBuilder region, IntPtr rectIn);

        private static IntPtr library;

        public static bool InitCmImageHelper(string dllPath)
        {
            // A relative path is tried under AppContext.BaseDirectory first. If that load fails,
            // the path as given is tried, so a bare file name still gets the system's own search.
            // If both fail, the result is false and library stays zero.
            var path = Path.IsPathRooted(dllPath) ? dllPath : Path.Combine(AppContext.BaseDirectory, dllPath);
            return NativeLibrary.TryLoad(path, out library) || NativeLibrary.TryLoad(dllPath, out library);
        }

        private static T Function<T>(string name) where T : Delegate
        {
            if (library == IntPtr.Zero)
                throw new InvalidOperationException("The image library is not initialised.");
            // The export is looked up and wrapped in a new delegate on every call, with nothing
            // cached. GetExport throws EntryPointNotFoundException when the library has no
            // function of that name.
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
        }

        /// <summary>
        /// nameof supplies the export name, so each wrapper's C# name must equal its native
        /// function name exactly.
        /// </summary>
        public static IntPtr mcvLoadImage(string path) => Function<LoadImageFn>(nameof(mcvLoadImage))(path);

        public static bool mcvSaveImage(string path, IntPtr img, int x, int y, int quality, bool gray)
            => Function<SaveImageFn>(nameof(mcvSaveImage))(path, img, x, y, quality, gray);

        public static void mcvReleaseImage(IntPtr img) => Function<ReleaseImageFn>(nameof(mcvReleaseImage))(img);

        public static IntPtr mcvKeystoneCorrection(IntPtr img, CmImageModel.MPoint[] points)
            => Function<KeystoneCorrectionFn>(nameof(mcvKeystoneCorrection))(img, points);

        public static IntPtr mcvCutR2(IntPtr img, IntPtr rectR) => Function<CutR2Fn>(nameof(mcvCutR2))(img, rectR);

        public static IntPtr mcvResize(IntPtr img, int width, int height, int mode, int interpolation)
            => Function<ResizeFn>(nameof(mcvResize))(img, width, height, mode, interpolation);

        public static IntPtr mcvRotateImage(IntPtr img, float angle) => Function<RotateImageFn>(nameof(mcvRotateImage))(img, angle);

        public static bool mcvFlip(IntPtr img, int mode) => Function<FlipFn>(nameof(mcvFlip))(img, mode);

        public static int mcvDetectRect(IntPtr img, ref float angle, IntPtr points, IntPtr rectIn)
            => Function<DetectRectFn>(nameof(mcvDetectRect))(img, ref angle, points, rectIn);

        public static int mcvDetectRectMulti2(IntPtr img, StringBuilder region, IntPtr rectIn)
            => Function<DetectRectMulti2Fn>(nameof(mcvDetectRectMulti2))(img, region, rectIn);
    }
}
