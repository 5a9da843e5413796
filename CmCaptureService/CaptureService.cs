/*
 * Wraps the native CmCaptureSDKHelper camera library behind ICaptureService, and nearly every bool
 * method treats a native return code of 0 as success. Init registers the device-change and
 * discovery callbacks and starts the library for connectionType, so SetDiscoverType must come
 * before it to take effect. Devices reach deviceList in two ways: GetDeviceList rebuilds it by
 * native index, and the discovery callback appends to it. Both paths build models with GetDevice
 * and hold deviceListLock. OpenCamera and CloseCamera look devices up in that list under camLock,
 * so a device must be listed before it can be opened. Native device-change notices are debounced
 * through a timer that restarts the library and raises OnDeviceChanged.
 */
using MToolkit.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using static CmCaptureService.CmCaptureSDKHelper;

namespace CmCaptureService
{
    public class CaptureService : ICaptureService
    {
        #region Event

        /// <summary>
        /// Raised from the timer thread after the library has been restarted, with null event args.
        /// </summary>
        public event EventHandler OnDeviceChanged;
        /// <summary>
        /// Raised from the native discovery callback while deviceListLock is held, once with each
        /// accepted device and with null at the end of a round.
        /// </summary>
        public event DeviceDiscoveredHandle OnDeviceDiscovered;

        public delegate void DeviceDiscoveredHandle(Model.CameraDeviceModel cameraDevice);

        #endregion Event

        #region Public Property

        /// <summary>
        /// The same instance is returned by GetDeviceList, so callers holding it see later clears
        /// and additions.
        /// </summary>
        public List<Model.CameraDeviceModel> deviceList { get; set; } = new List<Model.CameraDeviceModel>();

        #endregion Public Property

        #region Private Varible

        /// <summary>
        /// Serializes OpenCamera and CloseCamera.
        /// </summary>
        private volatile object camLock = new object();

        /// <summary>
        /// Stops the rebuild in GetDeviceList from running at the same time as appends from the
        /// discovery callback.
        /// </summary>
        private volatile object deviceListLock = new object();

        private List<Model.AudioModel> audioList = new List<Model.AudioModel>();

        /// <summary>
        /// Both delegates are kept in fields so they stay reachable while native code holds the
        /// callback pointers; a collected delegate would leave the library calling into freed code.
        /// </summary>
        private CmCaptureSDKHelper.CallBackDevChange deviceChangedHandle;

        private CmCaptureSDKHelper.BackDeviceDiscovered deviceDiscoveredHandle;

        /// <summary>
        /// One-shot timer, created disarmed, that debounces device-change notices.
        /// </summary>
        private System.Threading.Timer deviceChangeTimer;

        private Enum.ConnectionTypeEnum connectionType = Enum.ConnectionTypeEnum.USB;

        /// <summary>
        /// Set by SetPreviewImageFormat and passed to every CameraDeviceModel that GetDevice builds
        /// afterwards; models created earlier keep the value they were given.
        /// </summary>
        private bool isDrawYUV = false;

        #endregion Private Varible

        #region Constructor

        public CaptureService()
        {
            // Infinite due time and period, so nothing fires until onDeviceChanged arms it.
            deviceChangeTimer = new Timer(DeviceChange, null, Timeout.Infinite, Timeout.Infinite);
        }

        #endregion Constructor

        #region Init and UnInit

        void ICaptureService.SetDiscoverType(Enum.ConnectionTypeEnum connectionType)
        {
            // Read by Init and by each device-change restart, so a new value applies at the next
            // of these.
            this.connectionType = connectionType;
        }

        void ICaptureService.SetLicenseType(Enum.LicenseTypeEnum licenseType)
        {
            camSetLicenseType((int)licenseType);
        }

        bool ICaptureService.Init()
        {
            // Callbacks are created and registered only on the first call; later calls reuse them
            // but still set the key and start the library again.
            if (deviceChangedHandle == null)
            {
                deviceChangedHandle = new CallBackDevChange(onDeviceChanged);
                deviceDiscoveredHandle = new BackDeviceDiscovered(onDeviceDiscovered);
                camRegCallBackDeviceChange(deviceChangedHandle);
                camRegCallBackDiscoverDevice(deviceDiscoveredHandle);
            }
            // A nonzero result from setting the image key is logged but does not stop
            // initialization.
            var setKeyResult = CmCaptureSDKHelper.camSetCmImageKeyStr("YOUR_IMAGE_KEY");
            if (setKeyResult != 0)
            {
                LogHelper.LogError("Set Key Result :" + setKeyResult);
            }
            // The return value reflects only the library start.
            return CmCaptureSDKHelper.camInitCameraLib((int)connectionType) == 0;
        }

        /// <summary>
        /// Type 1 selects NV12 (YUV) preview frames when a Direct3D image source can be created.
        /// Any other type, or an exception while probing, selects RGB32 software rendering. Call
        /// this before devices are enumerated, because isDrawYUV is copied into each model when it
        /// is created.
        /// </summary>
        void ICaptureService.SetPreviewImageFormat(int type)
        {
            try
            {
                if (type == 1)
                {
                    // The image source is only a probe and is disposed right after; if its
                    // constructor throws, the catch below falls back to RGB32.
                    Renderer.Core.D3DImageSource SourceImage = new Renderer.Core.D3DImageSource();
                    if (SourceImage != null)
                    {
                        LogHelper.LogInfo("Set Dx9 render mode");
                        isDrawYUV = true;
                        CmCaptureSDKHelper.camSetPreviewImageFormat(CT_PIXEL_FORMAT.CT_PIXEL_FORMAT_NV12);
                    }
                    else
                    {
                        LogHelper.LogInfo("Set software render mode");
                        isDrawYUV = false;
                        CmCaptureSDKHelper.camSetPreviewImageFormat(CT_PIXEL_FORMAT.CT_PIXEL_FORMAT_RGB32);
                    }
                    SourceImage.Dispose();
                    SourceImage = null;
                }
                else
                {
                    LogHelper.LogInfo("Set software render mode");
                    isDrawYUV = false;
                    CmCaptureSDKHelper.camSetPreviewImageFormat(CT_PIXEL_FORMAT.CT_PIXEL_FORMAT_RGB32);
                }
            }
            catch (Exception e)
            {
                LogHelper.LogInfo("Set Image format Error , set software render mode");
                isDrawYUV = false;
                CmCaptureSDKHelper.camSetPreviewImageFormat(CT_PIXEL_FORMAT.CT_PIXEL_FORMAT_RGB32);
                LogHelper.LogError(e);
            }


        }

        /// <summary>
        /// Runs on the native callback and only re-arms the timer. A burst of notices arriving less
        /// than 500 ms apart therefore produces a single DeviceChange, 500 ms after the last
        /// notice.
        /// </summary>
        private bool onDeviceChanged(int type, StringBuilder devName)
        {
            LogHelper.LogInfo("Get Device Change");
            deviceChangeTimer.Change(500, Timeout.Infinite);
            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It restarts the library with the current connectionType,
        /// then notifies subscribers; deviceList itself is not rebuilt here.
        /// </summary>
        private void DeviceChange(object state)
        {
            LogHelper.LogInfo("Device Change");
            CmCaptureSDKHelper.camUnInitCameraLib();
            CmCaptureSDKHelper.camInitCameraLib((int)connectionType);
            OnDeviceChanged?.Invoke(this, null);
        }

        /// <summary>
        /// A negative index, the end of a discovery round, is reported to subscribers as a null
        /// device; a device filtered out by GetDevice is not reported.
        /// </summary>
        private void onDeviceDiscovered(int deviceIndex, IntPtr deviceName)
        {
            // The native ANSI name is read only for the log line.
            var name = Marshal.PtrToStringAnsi(deviceName);
            LogHelper.LogInfo($"Device Deisvonvered Index:{deviceIndex} Name:{name}");
            lock (deviceListLock)
            {
                if (deviceIndex >= 0)
                {
                    var device = GetDevice(deviceIndex);
                    if (device != null)
                    {
                        deviceList.Add(device);
                        OnDeviceDiscovered?.Invoke(device);
                    }
                }
                else
                {
                    OnDeviceDiscovered?.Invoke(null);
                }
            }
        }

        #endregion Init and UnInit

        #region Device Info and Params

        /// <summary>
        /// Clears deviceList and rebuilds it from native indexes 0 to count-1, skipping any index
        /// GetDevice rejects. A model's DeviceIndex can therefore differ from its list position:
        /// with a count of 3 and index 1 virtual, the list holds indexes 0 and 2. An exception is
        /// logged and leaves whatever was added before it.
        /// </summary>
        List<Model.CameraDeviceModel> ICaptureService.GetDeviceList()
        {
            lock (deviceListLock)
            {
                deviceList.Clear();
                try
                {
                    var devCount = 0;
                    var result = CmCaptureSDKHelper.camGetDevCount(ref devCount);
                    LogHelper.LogInfo($"Result:{result}\tDeviceCount:{devCount}");
                    if (devCount > 0)
                    {
                        for (var i = 0; i < devCount; ++i)
                        {
                            var dev = GetDevice(i);
                            if (dev != null)
                            {
                                deviceList.Add(dev);
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e);
                }
            }
            // Returned after the lock is released, as the shared instance rather than a copy.
            return deviceList;
        }

        /// <summary>
        /// Rebuilds audioList with one entry per audio device, each Index being the native index.
        /// The list object itself serves as the lock, and the list is returned as is.
        /// </summary>
        List<Model.AudioModel> ICaptureService.GetAudioList()
        {
            lock (audioList)
            {
                audioList.Clear();
                var devCount = 0;
                CmCaptureSDKHelper.camGetAudioDevCount(ref devCount);
                for (var i = 0; i < devCount; ++i)
                {
                    // Each device gets a fresh 1024-character buffer for the native call to fill.
                    StringBuilder name = new StringBuilder(1024);
                    CmCaptureSDKHelper.camGetAudioDevName(i, name);
                    var devName = name.ToString();
                    Model.AudioModel audioModel = new Model.AudioModel { Name = devName, Index = i };
                    audioList.Add(audioModel);


                }
            }
            return audioList;
        }

        /// <summary>
        /// Reads a device's identity strings, formats and resolutions from the library by native
        /// index. It returns null for names containing "virtual" in any letter case, and for
        /// devices whose formats yield nothing usable. The first parsed format and its first
        /// resolution become the model's current format and resolution.
        /// </summary>
        private Model.CameraDeviceModel GetDevice(int deviceIndex)
        {
            var devType = 0;
            var formatCount = 0;
            var width = 0;
            var height = 0;
            var resCount = 0;

            var cameraFormatList = new List<Model.CameraForamtModel>();

            // Fixed 256-character buffers that the native getters fill.
            var pid = new StringBuilder(256);
            var vid = new StringBuilder(256);
            var dimensionRaw = new StringBuilder(256);
            var sN = new StringBuilder(256);
            var fw = new StringBuilder(256);

            var devName = Marshal.PtrToStringAnsi(camGetDevName(deviceIndex));

            if (devName.ToLower().Contains("virtual")) return null;

            CmCaptureSDKHelper.camGetDevPid(deviceIndex, pid);
            CmCaptureSDKHelper.camGetDevVid(deviceIndex, vid);
            CmCaptureSDKHelper.camGetDevDimension(deviceIndex, dimensionRaw);
            var sNResult = Marshal.PtrToStringAnsi(camGetDevSN(deviceIndex));


            var camModelResult = CT_CAMERA_TYPE.CT_CAMERA_WEBCAM;
            CmCaptureSDKHelper.camGetDevSNEx(deviceIndex, sN);

            CmCaptureSDKHelper.camGetCamMode(deviceIndex, ref camModelResult);
            CmCaptureSDKHelper.camGetFwVersion(deviceIndex, fw);

            CmCaptureSDKHelper.camGetDevType(deviceIndex, ref devType);



            // The integer type code is converted to a string and parsed into CameraTypeEnum;
            // Unknown is the fallback when parsing fails.
            if (!System.Enum.TryParse(devType.ToString(), out Enum.CameraTypeEnum cameraType))
            {
                cameraType = Enum.CameraTypeEnum.Unknown;
            }

            LogHelper.LogInfo(String.Format("DeviceName:{0}\tPID:{1}\tVID:{2}\tDimension:{3}\tSN:{4}\tSNex:{5}\tType:{6}\tFW:{7}", devName, pid, vid, dimensionRaw, sNResult, sN, camModelResult, fw));

            CmCaptureSDKHelper.camGetMediaTypeCount(deviceIndex, ref formatCount);
            for (var j = 0; j < formatCount; ++j)
            {
                var camFormat = CmCaptureSDKHelper.camGetMediaTypeName(deviceIndex, j);
                // Dots are removed so the name can match an enum member: a name "A.B" is parsed as
                // "AB". Names with no matching CameraFormatEnum member are skipped. Each kept
                // format's Index holds the native format index j, so list position and Index can
                // differ.
                var camFormatName = Marshal.PtrToStringAnsi(camFormat).Replace(".", "");

                LogHelper.LogInfo("FormatName:" + camFormatName);

                if (!System.Enum.TryParse(camFormatName, out Enum.CameraFormatEnum format)) continue;
                Model.CameraForamtModel cameraformat = new Model.CameraForamtModel();
                cameraformat.Resolutions = new List<string>();
                cameraformat.Index = j;
                cameraformat.Format = format;
                // resCount is shared across formats but overwritten by each count call before use.
                CmCaptureSDKHelper.camGetResolutionCount(deviceIndex, j, ref resCount);
                for (var k = 0; k < resCount; ++k)
                {
                    CmCaptureSDKHelper.camGetResolution(deviceIndex, j, k, ref width, ref height);
                    // Each resolution is stored as "WIDTHxHEIGHT", so 1920 and 1080 give
                    // "1920x1080"; OpenCamera splits this form on 'x'.
                    cameraformat.Resolutions.Add(String.Format("{0}x{1}", width, height));
                }
                cameraFormatList.Add(cameraformat);
            }

            // A device with no parsed format, or whose first format has no resolution, is skipped
            // like a virtual one.
            if (cameraFormatList.Count == 0 || cameraFormatList[0].Resolutions.Count == 0) return null;
            // The model receives isDrawYUV as it stands at this moment.
            var device = new Model.CameraDeviceModel(isDrawYUV)
            {
                DeviceName = devName,
                DevicePID = pid.ToString(),
                DeviceVID = vid.ToString(),
                DeviceDimension = dimensionRaw.ToString(),
                DeviceSN = sNResult,
                DeviceSNEX = sN.ToString(),
                DeviceType = camModelResult.ToString(),
                DeviceFW = fw.ToString(),
                CameraType = cameraType,
                Formats = cameraFormatList,
                DeviceIndex = deviceIndex,
                DeviceResolution = cameraFormatList[0].Resolutions,
                CurrentResolution = cameraFormatList[0].Resolutions[0],
                CurrentFormat = cameraFormatList[0],
                Account = "admin",
                Password = "9999"
            };
            return device;
        }

        #endregion Device Info and Params

        #region Operate

        bool ICaptureService.CheckNetDevAuthentication(int deviceIndex, string deviceAccount, string devicePassword)
        {
            // True when camSetAuthentication accepts the account and password for this index.
            return CmCaptureSDKHelper.camSetAuthentication(deviceIndex, deviceAccount, devicePassword) == 0;
        }

        bool ICaptureService.OpenCamera(int deviceIndex, int formatIndex, int height, int width)
        {
            lock (camLock)
            {
                // The device must already be listed by GetDeviceList or discovery; otherwise the
                // open returns false.
                Model.CameraDeviceModel model = deviceList.Where(x => x.DeviceIndex == deviceIndex).FirstOrDefault();
                if (model == null) return false;
                // For this PID/VID pair, while the current resolution is still the first listed
                // one, the requested size is replaced by the second listed resolution. For
                // example, "1280x720" gives width 1280 and height 720. This means that device's
                // first format must list at least two resolutions.
                if (model.DevicePID.ToLower() == "0d04" && model.DeviceVID.ToLower() == "2e5a" && model.CurrentResolution == model.DeviceResolution[0])
                {
                    string[] str = model.DeviceResolution[1].Split('x');
                    width = Convert.ToInt32(str[0]);
                    height = Convert.ToInt32(str[1]);
                }
                // camOpenDev takes width before height, the reverse of this method's parameter
                // order.
                var result = CmCaptureSDKHelper.camOpenDev(deviceIndex, formatIndex, width, height);

                if (result == 0)
                {
                    // Preview frames are routed to the model's frameRecvHandle only after a
                    // successful open.
                    CmCaptureSDKHelper.camRegCallBackPreviewImage(deviceIndex, model.frameRecvHandle);
                }
                model.isRendering = true;
                return result == 0;
            }
        }


        /// <summary>
        /// Disposes the listed model for this native index, then closes the device. An empty list
        /// returns true without calling the library. An exception from camCloseDev is counted as a
        /// successful close.
        /// </summary>
        bool ICaptureService.CloseCamera(int deviceIndex)
        {
            lock (camLock)
            {
                if (deviceList.Count == 0) return true;
                // Skipped devices leave gaps, so the model is found by its DeviceIndex.
                deviceList.FirstOrDefault(x => x.DeviceIndex == deviceIndex)?.Dispose(true);
                var result = -1;

                try
                {
                    result = CmCaptureSDKHelper.camCloseDev(deviceIndex);
                }
                catch
                {
                    result = 0;
                }


                return result == 0;
            }
        }

        bool ICaptureService.SwitchCrop(int deviceIndex, Enum.CropFormatEnum cropType)
        {
            // The crop call's result is ignored, and the method always returns true.
            CmCaptureSDKHelper.camSetImageAutoCrop(deviceIndex, (int)cropType);

            return true;
        }

        bool ICaptureService.Shoot(int deviceIndex, StringBuilder path)
        {
            // The library writes the image file to the path held in the StringBuilder; true when
            // it returns 0.
            return CmCaptureSDKHelper.camCaptureImageFile(deviceIndex, path) == 0;

        }

        bool ICaptureService.UnInit()
        {
            // isRendering is cleared on every listed device before the library shuts down.
            foreach (var device in deviceList)
                device.isRendering = false;

            // deviceList is left as it is; only the library is shut down.
            return CmCaptureSDKHelper.camUnInitCameraLib() == 0;
        }

        bool ICaptureService.SetResolution(int deviceIndex, int width, int height)
        {
            // True when camSetResolution returns 0 for the given width and height.
            var result = CmCaptureSDKHelper.camSetResolution(deviceIndex, width, height);
            return result == 0;
        }




        #endregion Operate

        #region Set regulator
        /// <summary>
        /// 暂停或继续采集
        /// </summary>
        /// <param name="deviceIndex">设备索引</param>
        bool ICaptureService.PauseCapture(int deviceIndex, Enum.PauseVideoEnum pauseVideoEnum)
        {
            // The enum value is passed to camPauseResume as an int.
            return CmCaptureSDKHelper.camPauseResume(deviceIndex, (int)pauseVideoEnum) == 0;
        }

        /// <summary>
        /// 获取视频参数信息
        /// </summary>
        /// <param name="deviceIndex">设备索引</param>
        /// <param name="para1">参数1</param>
        /// <param name="para2">参数2</param>
        Model.UVCParameterModel ICaptureService.GetVideoParameter(int deviceIndex, Enum.DeviceUVCEnum.UVCParameterTypeEnum para1, Enum.DeviceUVCEnum.UVCParameterEnum para2)
        {
            // On a nonzero result, the freshly constructed model is returned without any of the
            // properties set below.
            var uVCParameterModel = new Model.UVCParameterModel();
            var MinValue = 0;
            var MaxValue = 0;
            var CurrentValue = 0;
            var DefaultValue = 0;
            var flags = 0;
            var result = CmCaptureSDKHelper.camGetVideoParameter(deviceIndex, (int)para1, (int)para2, ref MinValue, ref MaxValue, ref CurrentValue, ref DefaultValue, ref flags);
            if (result == 0)
            {
                uVCParameterModel.DeviceIndex = deviceIndex;
                uVCParameterModel.Para1 = para1;
                uVCParameterModel.Para2 = para2;
                uVCParameterModel.Min = MinValue;
                uVCParameterModel.Max = MaxValue;
                uVCParameterModel.CurrentValue = CurrentValue;
                uVCParameterModel.DefaultValue = DefaultValue;
                uVCParameterModel.Flag = (Enum.DeviceUVCEnum.UVCFlagTypeEnum)flags;
            }
            return uVCParameterModel;
        }

        /// <summary>
        /// 设置视频参数信息
        /// </summary>
        bool ICaptureService.SetVideoParameter(Model.UVCParameterModel model)
        {
            // Only the device index, the two parameter ids, CurrentValue and Flag are sent; Min,
            // Max and DefaultValue are ignored. A model from GetVideoParameter can therefore be
            // edited and passed back.
            return CmCaptureSDKHelper.camSetVideoParameter(model.DeviceIndex, (int)model.Para1, (int)model.Para2, model.CurrentValue, (int)model.Flag) == 0;
        }

        bool ICaptureService.GetFrequency(int devIndex, ref int lFreq)
        {
            // lFreq is filled by the library, and its value only counts when this returns true.
            var result = CmCaptureSDKHelper.camGetFrequency(devIndex, ref lFreq);
            return result == 0;
        }

        bool ICaptureService.SetFrequency(int devIndex, int lFreq)
        {
            // True when camSetFrequency returns 0 for this device.
            var result = CmCaptureSDKHelper.camSetFrequency(devIndex, lFreq);
            return result == 0;

        }

        /// <summary>
        /// 是否可以手动对焦
        /// </summary>
        bool ICaptureService.IsCanAutoFocus(int deviceIndex)
        {
            int value = 0;
            // True only when the "FocusAtOnce" config read succeeds and yields 1; a failed read
            // counts as false.
            var result = CmCaptureSDKHelper.camGetDevModelIntConfig(deviceIndex, "FocusAtOnce", ref value);
            if (result != 0) return false;
            return value == 1;
        }


        bool ICaptureService.AutoFocus(int deviceIndex)
        {
            // True when camAutoFocus returns 0 for this device.
            return CmCaptureSDKHelper.camAutoFocus(deviceIndex, 0) == 0;
        }

        #endregion Set regulator

        #region 切换格式
        /// <summary>
        /// 切换像素格式
        /// </summary>
        bool ICaptureService.SetMediaType(int deviceIndex, int formatIndex)
        {
            // formatIndex is the native format index, the same value kept in each
            // CameraForamtModel.Index.
            return CmCaptureSDKHelper.camSetMediaType(deviceIndex, formatIndex) == 0;
        }
        #endregion 切换格式

        #region 录制

        /// <summary>
        /// Copies the main and secondary camera areas, audio source, frame setting, rotation, size,
        /// output path and bitrate into a RecordParam. It then hands the struct to the library
        /// through unmanaged memory. Rect values are cast to int, which truncates: an X of 10.8
        /// becomes 10.
        /// </summary>
        bool ICaptureService.StartRecordScreen(int devIndex, Rect devRect, int subIndex, Rect subRect, int micIndex, bool switchMainVideoCb, int fps, int rotate, int width, int height, string output, string audioPath, int kbps)
        {
            CmCaptureSDKHelper.RecordParam param = new CmCaptureSDKHelper.RecordParam();
            param.MainCamIndex = devIndex;
            param.AreaWidth = (int)devRect.Width;
            param.AreaHeight = (int)devRect.Height;
            param.AreaX = (int)devRect.X;
            param.AreaY = (int)devRect.Y;
            param.ViceCamIndex = subIndex;
            param.ViceWidth = (int)subRect.Width;
            param.VicePosX = (int)subRect.X;
            param.VicePosY = (int)subRect.Y;
            param.AudioDevIndex = micIndex;
            param.AudioFilePath = audioPath;
            param.FrameSkipOrFPS = fps;
            param.SwitchMainVideoCB = switchMainVideoCb;
            param.MainCamRotate = rotate;
            param.MainWidth = width;
            param.MainHeight = height;
            param.OutVideoFilePath = output;
            param.BitrateKbps = kbps;

            // The struct is marshalled into an HGlobal block sized by Marshal.SizeOf and freed as
            // soon as camStartRecord returns, so the library has to read it during the call.
            IntPtr pstl = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            Marshal.StructureToPtr(param, pstl, false);

            var result = camStartRecord(pstl);

            Marshal.FreeHGlobal(pstl);
            return result == 0;
        }

        bool ICaptureService.StopRecordScreen()
        {
            // Stops recording with a null argument; true when camStopRecord returns 0.
            return camStopRecord(null) == 0;
        }

        #endregion 录制

        #region 阅读样式

        bool ICaptureService.SetAssistedReading(int devIndex, int assistedReadingType)
        {
            // True when camSetAssistedReading returns 0 for this device.
            return CmCaptureSDKHelper.camSetAssistedReading(devIndex, assistedReadingType) == 0;
        }

        bool ICaptureService.GetAssistedReading(int devIndex, ref int assistedReadingType)
        {
            // assistedReadingType is filled by the library, and its value only counts when this
            // returns true.
            return CmCaptureSDKHelper.camGetAssistedReading(devIndex, ref assistedReadingType) == 0;
        }

        #endregion 阅读样式

        #region 自动居中放大

        bool ICaptureService.SetAutoFit(int devIndex, bool enable, int perMillinflate)
        {
            // enable and perMillinflate are passed to camSetAutoFit unchanged; true when it
            // returns 0.
            return CmCaptureSDKHelper.camSetAutoFit(devIndex, enable, perMillinflate) == 0;
        }
        #endregion 自动居中放大

        bool ICaptureService.XuOperation(int devIndex, bool bWrite, string strParamName, ref int nParamVal)
        {
            // Passes the direction flag, the parameter name and the value by reference to
            // camXuOperation; true when it returns 0.
            return CmCaptureSDKHelper.camXuOperation(devIndex, bWrite, strParamName, ref nParamVal) == 0;
        }
    }
}
