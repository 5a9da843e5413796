/*
 * Wraps a capture service and an image service to find cameras, keep the device list with the
 * current camera and audio input, open, switch and configure cameras, take pictures and record the
 * screen. The constructor configures the capture service, hooks its device callbacks and starts
 * its Init two seconds later on a background task, so discovery arrives only after construction
 * has returned. Each discovered camera is added to the list and published on the UI thread; a null
 * device ends a round, which either publishes the end of discovery or, after a device change,
 * rebuilds the list and picks the current camera. Many other methods pass calls straight to the
 * capture service.
 */
using CmCaptureService;
using CmCaptureService.Enum;
using DeviceUVCEnum = CmCaptureService.Enum.DeviceUVCEnum;
using CmCaptureService.Model;
using CommonLib.Enums;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using ImageProcService;
using MToolkit.Log;
using Prism.Events;
using Prism.Ioc;
using Services.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace Services.Instances
{
    /// <summary>
    /// 视频工具类
    /// </summary>
    public class VideoInstance
    {
        /// <summary>
        /// Set by OpenVideo and by the device-change rebuild, which sets it to null when no camera
        /// remains; Capture, PreviewVideo, ChangeVideo, SetMediaType and FreezeVideo(int) read it
        /// without a null check.
        /// </summary>
        private CameraDeviceModel CurrentVideo;

        private AudioModel CurrentAudio;

        /// <summary>
        /// Replaced rather than modified when reordered or rebuilt, so a list taken earlier from
        /// GetVideoCollection stops following later changes.
        /// </summary>
        private List<CameraDeviceModel> Videos = new();

        /// <summary>
        /// Filled once in the constructor; nothing here refreshes it.
        /// </summary>
        private List<AudioModel> audios = new();

        private ICaptureService _service;

        private ICmImageService _cmImageService;
        private IEventAggregator _event;
        private IContainerProvider _containerProvider;
        /// <summary>
        /// Set by HotDeviceChange and cleared by HotDeviceChangedEvent; it decides what the next
        /// null discovery callback does.
        /// </summary>
        private bool isHotDeviceChanged = false;
        public VideoInstance(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            _service = containerProvider.Resolve<ICaptureService>();
            _cmImageService = containerProvider.Resolve<ICmImageService>();
            LogHelper.LogInfo("Load CmImage");
            _cmImageService.Init(@"CamSDK\CmImage.dll");
            LogHelper.LogInfo("Set Discover Type all");
            _service.SetDiscoverType(ConnectionTypeEnum.ALL);
            LogHelper.LogInfo("Set Software License mode");
            _service.SetLicenseType(LicenseTypeEnum.SoftwareLicense);
            _service.OnDeviceChanged += HotDeviceChange;
            _service.OnDeviceDiscovered += DeviceDiscovered;
            int renderMode = 0;
            // TryParse leaves renderMode at 0 when the value read is not an integer.
            int.TryParse(ConfigurationHelper.Read("RenderMode"), out renderMode);
            LogHelper.LogInfo("render Mode Set : " + renderMode);
            _service.SetPreviewImageFormat(renderMode);
            LogHelper.LogInfo("CmCapture Init");          
            // Init runs on a pool thread after a 2000 ms delay while the constructor carries on,
            // so GetAudioList below is called before Init and discovery callbacks come in later
            // from that background work.
            Task task = new Task(async () =>
            {
                await Task.Delay(2000);
                _service.Init();
            });
            task.Start();            
            LogHelper.LogInfo("audio Init");
            audios = _service.GetAudioList();
        }

        /// <summary>
        /// A non-null device is added to Videos and announced; null ends a discovery round.
        /// </summary>
        private void DeviceDiscovered(CameraDeviceModel cameraDevice)
        {
            if (cameraDevice != null)
            {
                // The list is re-sorted by DeviceIndex after every add, e.g. indexes 2 then 0
                // arriving in that order give [0, 2].
                Videos.Add(cameraDevice);
                Videos = Videos.OrderBy(x => x.DeviceIndex).ToList();
                // Invoke blocks the service's thread until UI-thread subscribers have handled the
                // event.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.DiscoveredDevice, cameraDevice);
                });
            }
            else
            {
                // After a device change the null callback rebuilds the list instead of publishing
                // DiscoveredDeviceOver; that publish runs on the calling thread, not through the
                // dispatcher.
                if (isHotDeviceChanged)
                {
                    HotDeviceChangedEvent();
                }
                else
                {
                    EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.DiscoveredDeviceOver, null);
                }

            }


        }

        /// <summary>
        /// Takes the service's full device list in place of Videos, keeps the current camera if a
        /// device with the same PID and VID is back, else picks the first of GetOrderList; with no
        /// devices CurrentVideo becomes null and null is published.
        /// </summary>
        private void HotDeviceChangedEvent()
        {
            isHotDeviceChanged = false;
            Videos = _service.GetDeviceList();
            CameraDeviceModel cameraDevice = null;
            if (Videos.Count > 0)
            {

                if (CurrentVideo != null)
                {
                    // Matching is by PID and VID only, so with two cameras of the same model the
                    // one earlier in the service's list is chosen.
                    if (Videos.Any(x => x.DevicePID == CurrentVideo.DevicePID && x.DeviceVID == CurrentVideo.DeviceVID))
                    {
                        cameraDevice = Videos.First(x => x.DevicePID == CurrentVideo.DevicePID && x.DeviceVID == CurrentVideo.DeviceVID);
                    }
                    else
                    {
                        cameraDevice = GetOrderList(Videos).First();
                    }
                }
                else
                {
                    cameraDevice = GetOrderList(Videos).First();
                }

                // 1920x1080 is preselected when the device lists it; otherwise CurrentResolution
                // stays as the service set it.
                if (cameraDevice.DeviceResolution.Any(x => x.Equals("1920x1080")))
                {
                    cameraDevice.CurrentResolution = "1920x1080";
                }

                CurrentVideo = cameraDevice;
            }
            else
            {
                CurrentVideo = null;
            }
            // BeginInvoke queues the publish and returns without waiting, unlike the Invoke used
            // for single discoveries.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.HotDeviceChange, cameraDevice);
            });
        }

        public CameraDeviceModel GetCurrentVideo()
        {
            return CurrentVideo;
        }
        public AudioModel GetCurrentAudio()
        {
            return CurrentAudio;
        }
        /// <summary>
        /// With no current camera the entity has Index -1, an empty name and Guid.Empty as Id, with
        /// PID, VID, camera type and rotation left unset.
        /// </summary>
        public DeviceEntity GetCurrentInfo()
        {
            return CurrentVideo == null ? new DeviceEntity { Index = -1, Name = string.Empty, Id = Guid.Empty } : new DeviceEntity
            {
                Id = CurrentVideo.Id,
                Name = CurrentVideo.DeviceName,
                Index = CurrentVideo.DeviceIndex,
                PID = CurrentVideo.DevicePID,
                VID = CurrentVideo.DeviceVID,
                CameraType = ConvertCameraType(CurrentVideo.CameraType),
                Rotate = CurrentVideo.Rotate
            };
        }
        /// <summary>
        /// RTSP, RTMP and HTTP are reported as "WIFI"; any type not listed gives "Unknow".
        /// </summary>
        private string ConvertCameraType(CameraTypeEnum type)
        {
            string value = "Unknow";
            switch (type)
            {
                case CameraTypeEnum.USB:
                    value = "USB";
                    break;
                case CameraTypeEnum.RTSP:
                case CameraTypeEnum.RTMP:
                case CameraTypeEnum.HTTP:
                    value = "WIFI";
                    break;
                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// Returns the live field, not a copy.
        /// </summary>
        public List<CameraDeviceModel> GetVideoCollection()
        {
            return Videos;
        }

        public List<AudioModel> GetAudioCollection()
        {
            return audios;
        }

        public void SetCurrentAudio(AudioModel model)
        {
            CurrentAudio = model;
        }

        public bool CheckNetDevAuthentication(int index, string account, string password)
        {
            return _service.CheckNetDevAuthentication(index, account, password);
        }

        /// <summary>
        /// CurrentVideo is switched to model before the camera opens and stays so if OpenCamera
        /// fails; the service takes height before width.
        /// </summary>
        public bool OpenVideo(CameraDeviceModel model, int width, int height)
        {
            CurrentVideo = model;
            return _service.OpenCamera(model.DeviceIndex, CurrentVideo.CurrentFormat.Index, height, width);
        }

        public List<CameraDeviceModel> GetOrderList(List<CameraDeviceModel> devices)
        {
            // Null or empty input gives a new empty list.
            if (devices == null || !devices.Any()) return new List<CameraDeviceModel>();

            // VID 2e5a is compared case-insensitively and a device with a null VID falls into the
            // other group; both groups are sorted the same way and the 2e5a group comes first.
            var calnevio3800 = devices.Where(d => d.DeviceVID?.ToLowerInvariant() == "2e5a").ToList();
            var others = devices.Where(d => d.DeviceVID?.ToLowerInvariant() != "2e5a").ToList();

            var calnevio3800Ordered = SortDeviceGroup(calnevio3800);
            var othersOrdered = SortDeviceGroup(others);

            return calnevio3800Ordered.Concat(othersOrdered).ToList();


        }

        /// <summary>
        /// Each of the six keys gives its rank when the lower-cased name contains the phrase and 99
        /// otherwise, and keys are compared in turn, so the first phrase a name matches decides its
        /// place. For "USB Camera", "Document Camera" and "IFPD Visualizer" the result is IFPD
        /// Visualizer, Document Camera, USB Camera; names matching no phrase come last.
        /// </summary>
        private List<CameraDeviceModel> SortDeviceGroup(List<CameraDeviceModel> devices)
        {
            if (devices == null || !devices.Any()) return new List<CameraDeviceModel>();

            var orderSequence = new List<Func<CameraDeviceModel, int>>
    {
        d => d.DeviceName?.ToLowerInvariant().Contains("ifpd visualizer") == true ? 0 : 99,
        d => d.DeviceName?.ToLowerInvariant().Contains("visualizer") == true ? 1 : 99,
        d => d.DeviceName?.ToLowerInvariant().Contains("whiteboard") == true ? 2 : 99,
        d => d.DeviceName?.ToLowerInvariant().Contains("blackboard") == true ? 3 : 99,
        d => d.DeviceName?.ToLowerInvariant().Contains("document") == true ? 4 : 99,
        d => d.DeviceName?.ToLowerInvariant().Contains("usb camera") == true ? 5 : 99,
    };

            IOrderedEnumerable<CameraDeviceModel> orderedQuery = null;

            foreach (var orderKeySelector in orderSequence)
            {
                if (orderedQuery == null)
                {
                    orderedQuery = devices.OrderBy(orderKeySelector);
                }
                else
                {
                    orderedQuery = orderedQuery.ThenBy(orderKeySelector);
                }
            }

            // Ties left after the six keys are broken by DeviceName in default string order.
            return orderedQuery?.ThenBy(d => d.DeviceName).ToList();
        }


        /// <summary>
        /// Unlike OpenVideo this leaves CurrentVideo unchanged, yet takes the format index from
        /// CurrentVideo rather than from model, so CurrentVideo must be set.
        /// </summary>
        public bool PreviewVideo(CameraDeviceModel model, int width, int height)
        {
            return _service.OpenCamera(model.DeviceIndex, CurrentVideo.CurrentFormat.Index, height, width);
        }

        public bool CloseVideo(CameraDeviceModel model)
        {
            return _service.CloseCamera(model.DeviceIndex);
        }

        /// <summary>
        /// CurrentVideo must be set: it is closed first, and if that fails false is returned and
        /// camera is not opened. camera.CurrentResolution must read "WxH"; "1280x720" gives width
        /// 1280 and height 720, and anything else makes Convert throw.
        /// </summary>
        public bool ChangeVideo(CameraDeviceModel camera)
        {
            bool result = CloseVideo(CurrentVideo);
            if (!result)
            {
                return false;
            }

            string[] resolu = camera.CurrentResolution.Split('x');
            int width = Convert.ToInt32(resolu[0]);
            int height = Convert.ToInt32(resolu[1]);

            return OpenVideo(camera, width, height);
        }

        public bool Capture(StringBuilder path, int type)
        {
            // Any other type than 0 is a crop format: the camera crops in it for this shot only,
            // and may write several paths back into path, separated by ';'.
            if (type != 0) _service.SwitchCrop(CurrentVideo.DeviceIndex, (CropFormatEnum)type);
            bool result = _service.Shoot(CurrentVideo.DeviceIndex, path);
            // The crop is set back to None after the shot whether or not it succeeded.
            if (type != 0) _service.SwitchCrop(CurrentVideo.DeviceIndex, CropFormatEnum.None);
            // Only a successful uncropped shot is resized, to the current resolution: with
            // "1920x1080" the file at path is resized to 1920 by 1080.
            if (result && (type == 0))
            {
                string[] resolu = CurrentVideo.CurrentResolution.Split('x');
                int width = Convert.ToInt32(resolu[0]);
                int height = Convert.ToInt32(resolu[1]);
                _cmImageService.ResizeImage(path.ToString(), width, height);
            }
            return result;

        }

        /// <summary>
        /// 截屏画布
        /// </summary>
        /// <param name="element"></param>
        /// <param name="path"></param>
        public bool Capture(FrameworkElement element, string path)
        {
            return CaptrueScreenHelper.CaptureScreen(element, path);


        }

        /// <summary>
        /// 设置智能追踪功能
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="enable"></param>
        /// <param name="perMillinflate"></param>
        /// <returns></returns>
        public bool SetAutoFit(int devIndex, bool enable, int perMillinflate)
        {
            return _service.SetAutoFit(devIndex, enable, perMillinflate);
        }

        /// <summary>
        /// 读写扩展单元参数
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="bWrite"></param>
        /// <param name="strParamName"></param>
        /// <param name="nParamVal"></param>
        /// <returns></returns>
        public bool XuOperation(int devIndex, bool bWrite, string strParamName, ref int nParamVal)
        {
            return _service.XuOperation(devIndex, bWrite, strParamName, ref nParamVal);

        }

        /// <summary>
        /// 视频暂停拍摄
        /// </summary>
        public bool FreezeVideo(int deviceIndex, int isFreeze)
        {
            // Enum.Parse on the number's string accepts any integer, whether or not it is a
            // defined PauseVideoEnum member.
            return _service.PauseCapture(deviceIndex, (PauseVideoEnum)Enum.Parse(typeof(PauseVideoEnum), isFreeze.ToString()));
        }
        public void FreezeVideo(int isFreeze)
        {
            // 0 lets the picture run and any other value freezes it (frames are drawn only while
            // isRendering is true).
            CurrentVideo.isRendering = isFreeze == 0 ? true : false;
        }
        /// <summary>
        /// 获取UVC模式下的视频参数
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="para1"></param>
        /// <param name="para2"></param>
        /// <returns></returns>
        public VideoParameterEntity GetVideoParameter(int deviceIndex, int para1, int para2)
        {
            // Both integers are turned into UVC enum values the same way, so undefined numbers
            // pass through unchecked.
            var Para1 = (DeviceUVCEnum.UVCParameterTypeEnum)Enum.Parse(typeof(DeviceUVCEnum.UVCParameterTypeEnum), para1.ToString());
            var Para2 = (DeviceUVCEnum.UVCParameterEnum)Enum.Parse(typeof(DeviceUVCEnum.UVCParameterEnum), para2.ToString());

            var model = _service.GetVideoParameter(deviceIndex, Para1, Para2);
            // The returned entity carries only Min, Max, default, current value and flag;
            // DeviceIndex, Para1 and Para2 stay unfilled, so a caller handing it to
            // SetVideoParameter must set them.
            if (model != null)
            {
                return new VideoParameterEntity
                {
                    Min = model.Min,
                    Max = model.Max,
                    Ldefault = model.DefaultValue,
                    Lvalue = model.CurrentValue,
                    Flag = (int)model.Flag
                };
            }
            else
            {
                return null;
            }



        }

        /// <summary>
        /// 配置Uvc参数
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool SetVideoParameter(VideoParameterEntity entity)
        {
            // Only DeviceIndex, the two parameter selectors, Lvalue and Flag are sent; Min, Max
            // and Ldefault are not used.
            var model = new UVCParameterModel()
            {
                DeviceIndex = entity.DeviceIndex,
                Para1 = (DeviceUVCEnum.UVCParameterTypeEnum)Enum.Parse(typeof(DeviceUVCEnum.UVCParameterTypeEnum), entity.Para1.ToString()),
                Para2 = (DeviceUVCEnum.UVCParameterEnum)Enum.Parse(typeof(DeviceUVCEnum.UVCParameterEnum), entity.Para2.ToString()),
                CurrentValue = entity.Lvalue,
                Flag = (DeviceUVCEnum.UVCFlagTypeEnum)Enum.Parse(typeof(DeviceUVCEnum.UVCFlagTypeEnum), entity.Flag.ToString())
            };
            return _service.SetVideoParameter(model);
        }

        /// <summary>
        /// 获取去频闪参数值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="freq"></param>
        /// <returns></returns>
        public bool GetFrequency(int index, ref int freq)
        {
            return _service.GetFrequency(index, ref freq);
        }

        /// <summary>
        /// 配置去频闪参数值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="freq"></param>
        /// <returns></returns>
        public bool SetFrequency(int index, int freq)
        {
            return _service.SetFrequency(index, freq);
        }

        /// <summary>
        /// 检查是否具有自动对焦功能
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool IsCanAutoFocus(int index)
        {
            return _service.IsCanAutoFocus(index);
        }

        /// <summary>
        /// 自动对焦
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool AutoFocus(int index)
        {
            return _service.AutoFocus(index);
        }

        /// <summary>
        /// 配置视频输出分辨率
        /// </summary>
        /// <param name="model"></param>
        /// <param name="resolution"></param>
        public bool SetResolution(CameraDeviceModel model, string resolution)
        {
            int width;
            int height;
            string[] resolu;
            // For the device with PID 0d04 and VID 2e5a, choosing its first listed resolution
            // sends the second one instead: with ["3840x2160", "1920x1080"] and "3840x2160"
            // chosen, 1920 by 1080 is set. That device therefore needs at least two entries, and a
            // null PID or VID throws here.
            if (model.DevicePID.ToLower() == "0d04" && model.DeviceVID.ToLower() == "2e5a" && resolution == model.DeviceResolution[0])
            {
                resolu = model.DeviceResolution[1].Split('x');
            }
            else
            {
                resolu = resolution.Split('x');
            }

            width = Convert.ToInt32(resolu[0]);
            height = Convert.ToInt32(resolu[1]);
            // Unlike OpenCamera, SetResolution takes width before height.
            return _service.SetResolution(model.DeviceIndex, width, height);


        }

        /// <summary>
        /// type picks both the service media type and the entry of CurrentVideo.Formats, so it must
        /// be a valid index there; the rest works on CurrentVideo, so deviceIndex should be the
        /// current camera's.
        /// </summary>
        public void SetMediaType(int deviceIndex, int type)
        {
            _service.SetMediaType(deviceIndex, type);
            CurrentVideo.DeviceResolution = CurrentVideo.Formats[type].Resolutions;
            // The resolution falls back to the format's first entry and is applied through
            // SetResolution, whose result is ignored; for the 0d04/2e5a device this sends the
            // second entry.
            CurrentVideo.CurrentResolution = CurrentVideo.DeviceResolution[0];
            SetResolution(CurrentVideo, CurrentVideo.CurrentResolution);

        }

        /// <summary>
        /// Disposes each listed camera and flags the change, so the rebuild happens at the next
        /// null discovery callback rather than here; Videos itself is not cleared.
        /// </summary>
        private void HotDeviceChange(object sender, EventArgs e)
        {
            LogHelper.LogInfo("HotDevice Change;");
            LogHelper.LogInfo("Dispose all Devices start;");
            Videos.ForEach(item =>
            {
                item.Dispose(true);
            });
            LogHelper.LogInfo("Dispose all Devices end;");
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.OpenFileCtrlState, null);
            isHotDeviceChanged = true;
        }








        /// <summary>
        /// 开始录制
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="rect">录制区域</param>
        /// <returns></returns>
        public bool StartRecord(string path, Rect rect)
        {
            // With no current camera nothing is started and false is returned.
            bool result = false;
            if (CurrentVideo != null)
            {
                // Bit rate for the recording: low compression 20480, standard 10240, high
                // compression 5120; any other value keeps 10240.
                int compression = 10240;
                switch (_containerProvider.Resolve<SettingInstance>().GetCompression())
                {
                    case CompressionTypeEnum.Low_Compression_Rate:
                        compression = 20480;
                        break;
                    case CompressionTypeEnum.High_Compression_Rate:
                        compression = 5120;
                        break;
                    case CompressionTypeEnum.Standard_Compression:
                        compression = 10240;
                        break;
                    default:
                        break;
                }
                int Width = (int)rect.Width;
                int Height = (int)rect.Height;
                // Width and height are rounded down to a multiple of 4, e.g. 1366 by 770 becomes
                // 1364 by 768, and the trimmed size is written back into rect.
                Width -= Width % 4 > 0 ? Width % 4 : 0;
                Height -= Height % 4 > 0 ? Height % 4 : 0;
                rect.Width = Width;
                rect.Height = Height;
                // The path's UTF-8 bytes are null-terminated in unmanaged memory and read back as
                // an ANSI string: an ASCII path comes out unchanged, while each non-ASCII
                // character turns into its UTF-8 bytes read in the system code page.
                byte[] strIn = Encoding.UTF8.GetBytes(path);
                IntPtr ipstr = Marshal.AllocHGlobal(strIn.Length + 1);
                Marshal.Copy(strIn, 0, ipstr, strIn.Length);
                Marshal.WriteByte(ipstr, strIn.Length, 0);
                path = Marshal.PtrToStringAnsi(ipstr);
                Marshal.FreeHGlobal(ipstr);
                Rect subRect = default(Rect);
                // -2 is passed when there is no current audio device or the microphone is switched
                // off in SettingInstance.
                int audioDeviceIndex = -2;

                if (CurrentAudio != null && _containerProvider.Resolve<SettingInstance>().GetIsEnableMic())
                {
                    audioDeviceIndex = CurrentAudio.Index;
                }
                result = _service.StartRecordScreen(
                    255,              
                    rect,
                    -1,                                  // subIndex
                    subRect,   
                    audioDeviceIndex,
                    false,                              // switchMainVideoCb
                    30,
                    -1,
                    Width,                    // width
                    Height,                   // height
                    path,                               // path
                    string.Empty,                       // audioPath
                    compression                        // bitRate
                );
                LogHelper.LogInfo($"Start Record result :{result}");

            }
            return result;
        }

        /// <summary>
        /// 停止录制
        /// </summary>
        public void StopRecord()
        {
            // The result is only logged; callers get no sign of failure.
            bool result = _service.StopRecordScreen();
            LogHelper.LogInfo($"Stop Record result :{result}");
        }


        /// <summary>
        /// 设置对应视图的辅助阅读模式
        /// </summary>
        /// <param name="key">窗口对应的key</param>
        /// <param name="filterType">辅助阅读模式</param>

        public bool SetAssistedReading(int key, VideoFilterTypeEnum filterType)
        {
            return _service.SetAssistedReading(key, (int)filterType);




        }
        /// <summary>
        /// 获取对应视图的辅助阅读模式
        /// </summary>
        /// <param name="key">窗口对应的key</param>

        public VideoFilterTypeEnum GetAssistedReading(int key)
        {
            int filterType = 0;
            // If the service call fails, Normal is returned; on success the number goes through
            // Enum.Parse, which also accepts values that are not defined members.
            if (this._service.GetAssistedReading(key, ref filterType))
            {
                return (VideoFilterTypeEnum)Enum.Parse(typeof(VideoFilterTypeEnum), filterType.ToString());
            }
            else
            {
                return VideoFilterTypeEnum.Normal;
            }

        }
    }
}
