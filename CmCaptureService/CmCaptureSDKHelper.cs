/*
 * Wraps the CmCapture4 native camera library for .NET through P/Invoke. The imports cover library
 * setup and license, device, format and resolution enumeration by integer index, opening and
 * closing devices, frame and device-change callbacks, UVC parameters, still capture and screen
 * recording. Every import uses the Cdecl convention, and most return the native int result
 * unchanged for callers to interpret. Strings the library allocates come back as IntPtr, and text
 * the library writes lands in StringBuilder buffers that the caller sizes. A separate
 * ICustomMarshaler converts strings to and from null-terminated UTF-8 held in HGlobal memory.
 */
using MToolkit.Log;
using Renderer.Core;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace CmCaptureService
{
    /// <summary>
    /// Holds only static extern methods, nested delegate types and the RecordParam struct, and has
    /// no instance members.
    /// </summary>
    public class CmCaptureSDKHelper
    {
        /// <summary>
        /// Every DllImport in the class names this path, so all calls bind to one native module. It
        /// is loaded on the first call, and a missing file surfaces as DllNotFoundException at that
        /// call.
        /// </summary>
        private const string SDK_DLL_PATH = "CamSDK\\CmCapture4.dll";
        private const string ROTATEBMP_SDK_DLL = "CamSDK\\RotateBmp.dll";

        #region SDK开放接口


        /// <summary>
        /// No CharSet is given, so the key marshals as an ANSI char* under the DllImport default.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetCmImageKeyStr(string key);
        /// <summary>
        /// discoverType is a plain int here. ConnectionTypeEnum, whose ALL (3) is USB (1) combined
        /// bitwise with WIFI (2), is what ICaptureService.SetDiscoverType accepts.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camInitCameraLib(int discoverType);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camUnInitCameraLib();
        /// <summary>
        /// The parameter is a C# long, which is 64 bits. ICaptureService.SetPreviewImageFormat
        /// documents 0 as RGB24 and 3 as YUV12 for the format value.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetPreviewImageFormat(long nType);
        /// <summary>
        /// LicenseTypeEnum gives DeviceLicense 0 and SoftwareLicense 1, which is the enum
        /// ICaptureService.SetLicenseType takes.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetLicenseType(int hasLicense);
        /// <summary>
        /// The count is written back through the ref pointer. Every other per-device call takes an
        /// integer index, and this count is the only way shown here to learn how many devices
        /// exist.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevCount(ref int count);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetCamMode(int index, ref int type);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevType(int index, ref int type);
        /// <summary>
        /// Returned as IntPtr rather than string so the marshaler does not try to free memory the
        /// library owns. Callers read the text with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevName(int index);
        /// <summary>
        /// A StringBuilder passed to native code acts as a writable buffer whose size is its
        /// Capacity. A builder left at the default capacity can be too small for the text the
        /// library writes.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevVid(int devIndex, StringBuilder strVid);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevPid(int devIndex, StringBuilder strPid);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevDimension(int devIndex, StringBuilder strType);

        /// <summary>
        /// Resolutions are counted per device and per format, so the formatIndex must come from the
        /// range reported by camGetMediaTypeCount for the same device.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolutionCount(int index, int formatIndex, ref int count);
        /// <summary>
        /// resolutionIndex runs below the count from camGetResolutionCount for the same device and
        /// format. Width and height are written back through the ref parameters.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetResolution(int index, int formatIndex, int resolutionIndex, ref int width, ref int height);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetResolution(int index, int width, int height);
        /// <summary>
        /// Gives the number of formats for a device, which bounds the formatIndex used by
        /// camGetMediaTypeName, camSetMediaType and the resolution calls.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetMediaTypeCount(int index, ref int count);
        /// <summary>
        /// Like camGetDevName, this returns a raw pointer so the library's string buffer is not
        /// freed by the marshaler.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetMediaTypeName(int index, int formatIndex);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetMediaType(int index, int formatIndex);
        /// <summary>
        /// No CharSet is set, so the StringBuilder buffer is treated as ANSI, and its Capacity must
        /// cover the version text.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetFwVersion(int devIndex, StringBuilder cVersion);
        /// <summary>
        /// Takes the index as a 64-bit long, unlike camGetDevSNEx, and returns a pointer to the
        /// library's string.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr camGetDevSN(long devIndex);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevSNEx(int devIndex, StringBuilder cSn);

        /// <summary>
        /// The delegate handed over here must stay referenced on the managed side for as long as
        /// the library may call it. A delegate that is only a temporary argument can be
        /// garbage-collected while native code still holds its pointer.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern void camRegCallBackDiscoverDevice(BackDeviceDiscovered discovered);
        /// <summary>
        /// The device name arrives as a raw pointer that the handler converts itself.
        /// </summary>
        public delegate void BackDeviceDiscovered(int nCamID, IntPtr pszDeviceName);

        /// <summary>
        /// Native order is width then height, while ICaptureService.OpenCamera declares height
        /// before width, so implementations must reorder the arguments when forwarding.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camOpenDev(int devIndex, int subtype, int width, int height);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCloseDev(int devIndex);
        /// <summary>
        /// PauseVideoEnum maps Restore to 0 and Pause to 1 and is the enum
        /// ICaptureService.PauseCapture takes for this style value.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camPauseResume(int devIndex, int lstyle);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegCallBackDeviceChange(CallBackDevChange deviceChanged);
        /// <summary>
        /// The device name is passed as a StringBuilder buffer. The bool return marshals as a
        /// 4-byte Win32 BOOL by default.
        /// </summary>
        public delegate bool CallBackDevChange(int type, StringBuilder deviceName);

        /// <summary>
        /// Both strings marshal as ANSI under the default CharSet, which pairs with
        /// ICaptureService.CheckNetDevAuthentication.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetAuthentication(int devIndex, string userName, string password);
        /// <summary>
        /// The Obsolete attribute makes the compiler warn at each call site and points to
        /// camRegCallBackPreviewImage, which has the same signature.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl), Obsolete("推荐使用camRegCallBackPreviewImage")]
        public static extern int camRegOutCallBackGetPreviewImage(int index,FrameReceivedHandle frameReceived);
        /// <summary>
        /// CameraDeviceModel.frameRecvHandle has the FrameReceivedHandle shape and keeps the
        /// delegate referenced by the model.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camRegCallBackPreviewImage(int index, FrameReceivedHandle frameReceived);
        /// <summary>
        /// src points at size bytes of one frame. CameraDeviceModel.OnRecvFrame copies those bytes
        /// out before returning instead of keeping the pointer.
        /// </summary>
        public delegate void FrameReceivedHandle(IntPtr src, int width, int height, int size);

        /// <summary>
        /// Reads one named integer setting of the device model into configItemVal.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetDevModelIntConfig(int devIndex, string configItemName, ref int configItemVal);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camAutoFocus(int index, int focusType);
        //UVC
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetVideoParameter(int devIndex, int para1, int para2, int lvalue, int flag);

        /// <summary>
        /// Fills min, max, current, default and flag in one call. UVCParameterModel mirrors these
        /// five outputs, and its Flag uses UVCFlagTypeEnum, where Auto is 1, Manual is 2 and
        /// AutoAndManual is 3.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetVideoParameter(int devIndex, int para1, int para2, ref int min, ref int max, ref int lvalue, ref int ldefault, ref int flag);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetFrequency(int devIndex, ref int lFreq);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetFrequency(int devIndex, int lFreq);
        /// <summary>
        /// CropFormatEnum gives None 0, Single 1 and Multiple 2, which ICaptureService.SwitchCrop
        /// passes as the crop type.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetImageAutoCrop(int index, int cropType);


        /// <summary>
        /// Takes the path as an in-only ANSI string, whereas camCaptureImageFile takes a
        /// StringBuilder that the library may write into.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureMJPGFile(int devIndex, string filePathPtr);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camCaptureImageFile(int devIndex, StringBuilder filePathPtr);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioDevCount(ref int count);
        [DllImport(SDK_DLL_PATH, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAudioDevName(int index, StringBuilder audioName);

        /// <summary>
        /// Takes a raw pointer, so a RecordParam has to be marshaled into unmanaged memory first,
        /// for example with Marshal.StructureToPtr. With Pack = 1, fields follow each other with no
        /// padding, the string fields marshal as ANSI char* pointers, and the two bools marshal as
        /// single bytes because of U1.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStartRecord(System.IntPtr pRP);

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordParam
        {
            /// <summary>
            /// 主摄像头索引 参照枚举CameraIndex
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int MainCamIndex;
            /// <summary>
            /// 副摄像头索引  参照枚举CameraIndex
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int ViceCamIndex;
            /// <summary>
            /// 副摄像头显示位置-X轴  -1 不显示 0 中间位置
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int VicePosX;
            /// <summary>
            /// 副摄像头显示位置-Y轴  -1 不显示 0 中间位置 
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int VicePosY;
            /// <summary>
            /// 副摄像头显示宽度百分比 0到100
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int ViceWidth;
            /// <summary>
            /// 录屏区域左上角X轴  AreaX ==-1 && AreaY == -1 录主显示器全屏
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int AreaX;
            /// <summary>
            /// 录屏区域左上角Y轴
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int AreaY;
            /// <summary>
            /// 录屏区域的宽度 AreaWidth ==0 && AreaHeight == 0 录主显示器全屏
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int AreaWidth;
            /// <summary>
            /// 录屏区域的高
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int AreaHeight;
            /// <summary>
            /// 录屏区域窗口指针  先不要用，还在开发中
            /// </summary>
            public IntPtr windowHWND;
            /// <summary>
            /// 录制视频帧率 范围大概在25帧到60帧之间 其他帧数有可能不支持
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int FrameSkipOrFPS;
            /// <summary>
            /// 摄像头1需要旋转几度 可不理会，选填，默认为0不需要旋转
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int MainCamRotate;
            /// <summary>
            /// 主摄像头想要录制的宽度，可以不填===0会默认摄像机外接口文件指定的分辨率
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int MainWidth;
            /// <summary>
            /// 主摄像头想要录制的高度，可以不填===0会默认摄像机外接口文件指定的分辨率
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int MainHeight;
            /// <summary>
            /// 音频设备索引 参照枚举MicIndex 
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int AudioDevIndex;
            /// <summary>
            /// 视频录制的码率
            /// </summary>
            [MarshalAs(UnmanagedType.I4)]
            public int BitrateKbps;
            /// <summary>
            /// 音频文件路径 只有AudioDevIndex = -2时候 有效，表示使用声音文件，其他AudioDevIndex情况下都会忽略，表现内录音、麦克风、无音频录制.
            /// 音频格式现在只支持Mp3  (注意如果转过音频AudioDevIndex设置会固定后面无法在更改，除非后面又重新调用StopRecordScreen指令重新录制)
            /// </summary>
            public string AudioFilePath;
            /// <summary>
            /// 输出视频路径url
            /// </summary>
            public string OutVideoFilePath;
            /// <summary>
            /// 双画面时候，true 则副窗口可以实时放大缩小，默认true,
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool SwitchMainVideoCB;
            /// <summary>
            /// 录取窗口类似类似视频会议时候，bUsePrintWindow=false的情况下，录制的视频webrtc会根据画面变化率动态调整帧率，造成录制视频看时候卡，此时需要把bUsePrintWindow=true。反之
            /// 如果窗口画面变化平滑时候，bUsePrintWindow=true会消耗CPU
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool UsePrintWindow;
        }



        /// <summary>
        /// The StringBuilder is an in/out buffer, so its Capacity must fit any path the library
        /// writes back.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camStopRecord(StringBuilder path);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetAssistedReading(int devIndex, int assistedReadingType);
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camGetAssistedReading(int devIndex, ref int assistedReadingType);

        /// <summary>
        /// The bool marshals as a 4-byte Win32 BOOL by default. ICaptureService.SetAutoFit forwards
        /// the same three values.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camSetAutoFit(int devIndex, bool enable, int perMillinflate);

        /// <summary>
        /// nParamVal is read by the library when bWrite is true and filled by it when bWrite is
        /// false, according to the ICaptureService.XuOperation doc.
        /// </summary>
        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern int camXuOperation(int devIndex, bool bWrite, string strParamName, ref int nParamVal);
        #endregion
    }

    /// <summary>
    /// Custom marshaler that turns managed strings into null-terminated UTF-8 bytes in HGlobal
    /// memory and back. It is used through MarshalAs with UnmanagedType.CustomMarshaler, which
    /// calls the static GetInstance.
    /// </summary>
    public class UTF_8MarshalerHelper : ICustomMarshaler
    {
        /// <summary>
        /// One shared instance serves every call, and it carries no per-call state.
        /// </summary>
        private static UTF_8MarshalerHelper instance = new UTF_8MarshalerHelper();

        /// <summary>
        /// Nothing to release, because the managed side of a conversion is an ordinary string.
        /// </summary>
        public void CleanUpManagedData(object managedObj)
        {

        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // Frees with FreeHGlobal, which matches the AllocHGlobal in MarshalManagedToNative.
            Marshal.FreeHGlobal(pNativeData);
        }

        public int GetNativeDataSize()
        {
            // -1 is the value for reference types such as string, whose native size varies per
            // value.
            return -1;
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                // A null string maps to a null pointer, so native code sees NULL rather than an
                // empty buffer.
                return IntPtr.Zero;
            }

            if (!(managedObj is string))
            {
                // Only strings are accepted, and any other object type is rejected before memory
                // is allocated.
                throw new InvalidOperationException();
            }

            var managedString = managedObj as string;

            var utf8Bytes = Encoding.UTF8.GetBytes(managedString);
            // One extra byte holds the terminator. For example, "é" encodes to 2 bytes, so 3 bytes
            // are allocated and the zero is written at offset 2.
            var nativeData = Marshal.AllocHGlobal(utf8Bytes.Length + 1);

            Marshal.Copy(utf8Bytes, 0, nativeData, utf8Bytes.Length);
            Marshal.WriteByte(nativeData, utf8Bytes.Length, 0);

            return nativeData;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                // A null pointer maps back to a null string, mirroring the managed-to-native case.
                return null;
            }

            var offset = 0;
            var ba = new List<byte>();

            // Scans byte by byte until the first zero, so the string ends at the first 0 byte and
            // embedded zeros cut it short.
            while (true)
            {
                var t = Marshal.ReadByte(pNativeData, offset);
                if (t == 0)
                {
                    break;
                }

                ba.Add(t);
                offset++;
            }

            // The collected bytes are decoded as UTF-8, and an empty native string yields an empty
            // managed string.
            var utf8String = Encoding.UTF8.GetString(ba.ToArray(), 0, ba.Count);

            return utf8String;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The cookie is ignored, so every MarshalAs usage shares the single instance.
            return instance;
        }
    }
}
