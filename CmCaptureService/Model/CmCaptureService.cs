/*
 * Turns native preview frames into WPF images. CameraDeviceModel receives each frame on the SDK's
 * callback thread in OnRecvFrame, copies it into its own HGlobal buffer on a queue guarded by
 * lock(frames), and posts one render action to the WPF dispatcher. On the UI thread, Render paints
 * Bgr24 bytes into a WriteableBitmap, while RenderYUV feeds a Direct3D-backed image source chosen
 * by the current format. Both then raise OnRenderEvent with the resulting ImageSource. Frames are
 * taken only while isRendering is true, and Dispose clears that flag and frees anything still
 * queued. The remaining types are plain data carriers plus the ICaptureService contract over the
 * native SDK.
 */
using CmCaptureService.Enum;
using CmCaptureService.Enum.DeviceUVCEnum;
using CmCaptureService.Model;
using MToolkit.Log;
using Renderer.Core;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CmCaptureService.Model
{
    #region Model
    /// <summary>
    /// One camera plus its render pipeline: identity and descriptive strings, the frame queue, and
    /// the bitmap or surface the frames are drawn into.
    /// </summary>
    public class CameraDeviceModel : IDisposable
    {
        /// <summary>
        /// 设备唯一ID
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// 驱动渲染的事件通知
        /// </summary>
        public event EventHandler OnRenderEvent;
        /// <summary>
        /// 针对单张图像采集的事件通知
        /// </summary>
        public event EventHandler OnAutoCaptureEvent;

        /// <summary>
        /// Recreated in Render whenever the frame size differs from tempWidth and tempHeight, so
        /// subscribers holding an older bitmap stop seeing updates.
        /// </summary>
        internal WriteableBitmap writeable;
        /// <summary>
        /// Created lazily by RenderYUV and set to null when surface setup fails. Only Dispose(true)
        /// disposes it.
        /// </summary>
        internal Renderer.Core.D3DImageSource imageSource;

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// 设备PID
        /// </summary>
        public string DevicePID { get; set; }
        /// <summary>
        /// 设备VID
        /// </summary>
        public string DeviceVID { get; set; }
        /// <summary>
        /// 设备类型,比方主摄还是副摄
        /// </summary>
        public string DeviceType { get; set; }
        /// <summary>
        /// 设备维度
        /// </summary>
        public string DeviceDimension { get; set; }
        /// <summary>
        /// 设备当前的分辨率
        /// </summary>
        public string CurrentResolution { get; set; }
        /// <summary>
        /// 设备支持的所有分辨率
        /// </summary>
        public List<string> DeviceResolution { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string DeviceSN { get; set; }
        /// <summary>
        /// 设备的EX序列号
        /// </summary>
        public string DeviceSNEX { get; set; }
        /// <summary>
        /// 设备的固件版本
        /// </summary>
        public string DeviceFW { get; set; }
        /// <summary>
        /// 设备的唯一ID
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// 设备当前摄像头类型
        /// </summary>
        public CameraTypeEnum CameraType { get; set; }
        /// <summary>
        /// 设备当前格式
        /// </summary>
        public CameraForamtModel CurrentFormat { get; set; }
        /// <summary>
        /// 设备支持的格式列表
        /// </summary>
        public List<CameraForamtModel> Formats { get; set; }

        /// <summary>
        /// Holding the delegate as a member keeps it reachable as long as this model is, which
        /// matters once it is handed to native code as a callback.
        /// </summary>
        internal CmCaptureSDKHelper.FrameReceivedHandle frameRecvHandle { get; set; }

        /// <summary>
        /// Frames are queued and drawn only while this is true. Dispose sets it back to false.
        /// </summary>
        public bool isRendering = false;

        /// <summary>
        /// Width of the current bitmap or surface. Zero forces the next frame to rebuild it, which
        /// is how Dispose and the RenderYUV error path trigger a rebuild.
        /// </summary>
        internal int tempWidth = 0;

        internal int tempHeight = 0;

        /// <summary>
        /// Each entry is an HGlobal copy owned by the queue until dequeued. Whoever dequeues or
        /// clears an entry frees it.
        /// </summary>
        private Queue<IntPtr> frames = new Queue<IntPtr>();

        public int Rotate { get; set; } = 0;

        /// <summary>
        /// isYUV is fixed here and picks the path for every frame: true sends frames to RenderYUV
        /// and the Direct3D surface, false sends them to Render and a Bgr24 bitmap.
        /// </summary>
        public CameraDeviceModel(bool isYUV)
        {
            if (frameRecvHandle == null)
            {
                frameRecvHandle = OnRecvFrame;
            }
            Id = Guid.NewGuid();
            this.isYUV = isYUV;
        }

        /// <summary>
        /// Runs on the SDK's thread. Each accepted frame is copied, enqueued and paired with one
        /// dispatched render, and that render dequeues the oldest frame rather than necessarily
        /// this one.
        /// </summary>
        private void OnRecvFrame(IntPtr src, int width, int height, int size)
        {
            lock (frames)
            {
                // Backlog control. With 4 buffers already pending, a fifth call frees all 4 and
                // also drops the incoming frame. Renders already posted then find an empty queue
                // and draw nothing.
                if (frames.Count > 3)
                {
                    foreach (var item in frames)
                    {
                        Marshal.FreeHGlobal(item);
                    }
                    frames.Clear();
                }
                else
                {
                    if (!isRendering)
                    {
                        // When rendering is off, nothing is copied, so a stopped camera costs no
                        // allocations.
                        return;
                    }
                    if (Application.Current == null)
                    {
                        // With no WPF Application there is no dispatcher to post to, so the frame
                        // is skipped.
                        return;
                    }
                    // The copy is needed because src belongs to the SDK. The copy's size matches
                    // the byte count the callback reported.
                    var data = Marshal.AllocHGlobal(size);
                    CopyMemory(data, src, (uint)size);
                    frames.Enqueue(data);
                    if (isYUV)
                    {
                        // IntPtr.Zero is passed because the renderers take their data from the
                        // queue, not from this argument.
                        RenderYUV(IntPtr.Zero, width, height);
                    }
                    else
                    {
                        Render(IntPtr.Zero, width, height, size);
                    }
                }
            }


        }

        /// <summary>
        /// Posts asynchronously to the UI thread. Width, height and size come from the posting
        /// callback, while the bytes are the oldest queued frame.
        /// </summary>
        public void Render(IntPtr data, int width, int height, int size)
        {
            Application.Current.Dispatcher.InvokeAsync(new Action(() =>
            {
                try
                {
                    // The SDK callback thread waits on this same lock while the copy into the back
                    // buffer runs.
                    lock (frames)
                    {
                        if (frames.Count > 0)
                        {
                            // This assigns the captured data parameter, so the finally block frees
                            // exactly the dequeued buffer. If the queue was empty, data stays
                            // IntPtr.Zero, which FreeHGlobal ignores.
                            data = frames.Dequeue();

                            if (data == IntPtr.Zero)
                            {
                                return;
                            }

                            if (tempHeight != height || tempWidth != width)
                            {
                                // Bgr24 at 96 dpi. For 640x480 that is 1920 bytes per row and
                                // 921600 bytes in all, which is the layout the raw copy below
                                // writes into.
                                this.writeable = new WriteableBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgr24, null);
                                tempWidth = width;
                                tempHeight = height;
                            }

                            if (writeable == null)
                            {
                                return;
                            }
                            // WriteableBitmap changes appear only through this pair: write the
                            // back buffer while locked, mark the dirty rectangle, then unlock.
                            writeable.Lock();

                            // Copies size bytes straight into the back buffer with no stride
                            // handling, so the frame must already be packed as Bgr24 rows of the
                            // bitmap's width.
                            CopyMemory(writeable.BackBuffer, data, (uint)size);

                            writeable.AddDirtyRect(new Int32Rect(0, 0, width, height));

                            writeable.Unlock();

                            // Raised on the UI thread with the same bitmap instance every frame
                            // until the size changes.
                            OnRenderEvent?.Invoke(this, new OnRenderEventArgs()
                            {
                                Image = writeable
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so one bad frame does not stop later
                    // renders. Unlike RenderYUV, the cached size is left as is.
                    LogHelper.LogError(ex);
                }
                finally
                {
                    Marshal.FreeHGlobal(data);
                }


            }));
        }

        /// <summary>
        /// Rechecks isRendering when the action runs. If Dispose ran after the post, the action
        /// does nothing and the queued buffer is left for Dispose to free.
        /// </summary>
        public void RenderYUV(IntPtr data, int width, int height)
        {
            Application.Current.Dispatcher.InvokeAsync(new Action(() =>
            {
                if (isRendering)
                {
                    try
                    {
                        lock (frames)
                        {
                            if (frames.Count > 0)
                            {
                                data = frames.Dequeue();
                                if (data == IntPtr.Zero)
                                {
                                    return;
                                }

                                if (imageSource == null)
                                {
                                    imageSource = new Renderer.Core.D3DImageSource();
                                }
                                if (tempHeight != height || tempWidth != width)
                                {
                                    var r = false;
                                    // CurrentFormat must be set before frames arrive. If it is
                                    // null, the exception lands in the catch below and is logged.
                                    switch (CurrentFormat.Format)
                                    {
                                        case Enum.CameraFormatEnum.MJPG:
                                        case Enum.CameraFormatEnum.YUY2:
                                            // MJPG and YUY2 both set up a YUY2 surface, and only
                                            // H264 gets an H264 surface.
                                            r = imageSource.SetupSurface(width, height, FrameFormat.YUY2);
                                            break;
                                        case Enum.CameraFormatEnum.H264:
                                            r = imageSource.SetupSurface(width, height, FrameFormat.H264);
                                            break;
                                    }
                                    // r is still false if SetupSurface failed. The source is
                                    // discarded so the next frame builds a fresh one.
                                    if (!r)
                                    {
                                        imageSource = null;
                                        throw new Exception("无法渲染YUV");
                                    }
                                    tempWidth = width;
                                    tempHeight = height;
                                }
                                // The dequeued buffer is handed to the image source, and finally
                                // frees it once Render returns.
                                imageSource.Render(data);
                                OnRenderEvent?.Invoke(this, new OnRenderEventArgs()
                                {
                                    Image = imageSource.ImageSource
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Zeroing the size makes the next frame run surface setup again instead of
                        // drawing into a failed surface.
                        tempWidth = tempHeight = 0;
                        LogHelper.LogError(ex);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(data);
                    }
                }


            }));
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        private bool isYUV;

        /// <summary>
        /// Wraps the two values in OnAutoCaptureEventArgs and raises OnAutoCaptureEvent. It returns
        /// true whether or not anyone is subscribed.
        /// </summary>
        private bool OnAutoCapture(int state, bool outBounds)
        {
            OnAutoCaptureEvent?.Invoke(this, new OnAutoCaptureEventArgs()
            {
                State = state,
                OutOfBounds = outBounds
            });
            return true;
        }

        /// <summary>
        /// Keeps the Direct3D image source alive, so a later render can reuse it.
        /// </summary>
        public void Dispose()
        {
            Dispose(false);
        }

        /// <summary>
        /// isRendering is cleared first so new callbacks stop copying and pending RenderYUV actions
        /// do nothing. The sizes are zeroed so the next frame rebuilds its target.
        /// </summary>
        public void Dispose(bool releaseImageSource)
        {
            isRendering = false;
            tempWidth = 0;
            tempHeight = 0;
            // Locked like the SDK thread's enqueue and the dispatched render's dequeue.
            lock (frames)
            {
                foreach (var item in frames)
                {
                    Marshal.FreeHGlobal(item);
                }
                frames.Clear();
            }
            if (writeable != null)
            {
                writeable = null;
            }
            if (imageSource != null && releaseImageSource)
            {
                // The image source is a WPF object tied to its dispatcher, so disposal is posted
                // there and may still be pending when this method returns.
                imageSource.ImageSource.Dispatcher.InvokeAsync(new Action(() =>
                {
                    imageSource.Dispose();
                    imageSource = null;

                }));
            }
        }

        /// <summary>
        /// Native byte copy used both to take frames out of the SDK's buffer and to fill the
        /// bitmap's back buffer, with count being the frame's byte size.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory", SetLastError = true)]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

        /// <summary>
        /// 设备IP
        /// </summary>
        /// <returns></returns>
        public string IP
        {
            get
            {
                var ip = string.Empty;
                // Matches four dot-separated groups of 1 to 3 digits without checking that each
                // group is at most 255, and only the first match is used.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"([0-9]{1,3}\.){3}[0-9]{1,3}");//匹配正则表达式  
                // Regex.Match throws on a null DeviceName, so this property requires the name to
                // be set.
                System.Text.RegularExpressions.Match match = regex.Match(DeviceName);//获取匹配值  
                if (match.Success)
                {
                    ip = match.Value; //得到匹配后的string类型的ip地址  
                }
                // A name with no match yields an empty string, not null.
                return ip;
            }
        }
        /// <summary>
        /// 网络摄像头账户
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 网络摄像头密码
        /// </summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// One entry per format the device offers. When it is the device's CurrentFormat, Format
    /// decides which surface RenderYUV sets up.
    /// </summary>
    public class CameraForamtModel
    {
        /// <summary>
        /// 当前格式的数字索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 格式枚举
        /// </summary>
        public CameraFormatEnum Format { get; set; }

        public List<string> Resolutions { get; set; }
    }

    /// <summary>
    /// Image is the model's WriteableBitmap or the D3DImageSource's ImageSource. The same object is
    /// reused across frames, so subscribers see frames change in place.
    /// </summary>
    public class OnRenderEventArgs : EventArgs
    {
        public System.Windows.Media.ImageSource Image { get; set; }
    }

    /// <summary>
    /// Built only by CameraDeviceModel.OnAutoCapture from the raw state and bounds flag.
    /// </summary>
    public class OnAutoCaptureEventArgs : EventArgs
    {

        /// <summary>
        /// 1.目标对象开始检测  2.目标对象在移动中，不能点击拍照  3.目标对象开始称重 4.目标对象检测结束，可以点击拍照
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 目标对象是否超出摄像头采集范围
        /// </summary>
        public bool OutOfBounds { get; set; }
    }

    /// <summary>
    /// Para2 only has meaning together with Para1, because UVCParameterEnum reuses 0 to 7 for both
    /// groups. For example, Para2 = 4 is Sharpness under VideoProcAmp_Property but Exposure under
    /// CameraControl_Property.
    /// </summary>
    public class UVCParameterModel
    {
        /// <summary>
        /// 设备唯一ID
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// 对象类型
        /// </summary>
        public UVCParameterTypeEnum Para1 { get; set; }
        /// <summary>
        /// 参数类型
        /// </summary>
        public UVCParameterEnum Para2 { get; set; }
        /// <summary>
        /// 最小值
        /// </summary>
        public int Min { get; set; }
        /// <summary>
        /// 最大值
        /// </summary>
        public int Max { get; set; }
        /// <summary>
        /// 当前值
        /// </summary>
        public int CurrentValue { get; set; }
        /// <summary>
        /// 默认值
        /// </summary>
        public int DefaultValue { get; set; }
        /// <summary>
        /// 是否手动模式
        /// </summary>
        public UVCFlagTypeEnum Flag { get; set; }
    }

    /// <summary>
    /// Pairs an audio device name with its integer index and is the element type returned by
    /// ICaptureService.GetAudioList.
    /// </summary>
    public class AudioModel
    {
        /// <summary>
        /// 音频名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 设备索引ID
        /// </summary>
        public int Index { get; set; }
    }
    #endregion
}

namespace CmCaptureService
{
    #region CaptureService
    /// <summary>
    /// Contract over the native SDK. Each operation reports success as bool instead of the SDK's
    /// integer codes, and OnDeviceDiscovered uses a delegate type declared on CaptureService.
    /// </summary>
    public interface ICaptureService
    {
        /// <summary>
        /// 设置寻找类型
        /// </summary>
        /// <param name="connectionType"></param>
        void SetDiscoverType(ConnectionTypeEnum connectionType);
        /// <summary>
        /// 设置授权类型
        /// </summary>
        /// <param name="licenseType"></param>
        void SetLicenseType(LicenseTypeEnum licenseType);
        /// <summary>
        /// 设置预览格式
        /// </summary>
        /// <param name="type">0:RGB24  3:YUV12</param>
        void SetPreviewImageFormat(int type);
        /// <summary>
        /// 初始化支持的硬件
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// Counterpart of Init, matching camUnInitCameraLib on the native side.
        /// </summary>
        bool UnInit();
        /// <summary>
        /// 设备设备改变的事件通知
        /// </summary>
        event EventHandler OnDeviceChanged;
        /// <summary>
        /// 查找到设备时候的事件通知
        /// </summary>
        event CaptureService.DeviceDiscoveredHandle OnDeviceDiscovered;

        /// <summary>
        /// Returns CameraDeviceModel instances, each carrying its own frame queue and render state.
        /// </summary>
        List<CameraDeviceModel> GetDeviceList();
        /// <summary>
        /// 获取音频列表
        /// </summary>
        /// <returns></returns>
        List<AudioModel> GetAudioList();
        /// <summary>
        /// 网络摄像头账户密码验证
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="deviceAccount"></param>
        /// <param name="devicePassword"></param>
        /// <returns></returns>
        bool CheckNetDevAuthentication(int deviceIndex, string deviceAccount, string devicePassword);
        /// <summary>
        /// 打开设备
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="formatIndex"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        bool OpenCamera(int deviceIndex, int formatIndex, int height, int width);

        /// <summary>
        /// Closes by device index, the same index OpenCamera and the other per-device calls use.
        /// </summary>
        bool CloseCamera(int deviceIndex);
        /// <summary>
        /// 裁切操作（单目裁切、双目裁切、取消裁切）
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="cropType"></param>
        /// <returns></returns>
        bool SwitchCrop(int deviceIndex, CropFormatEnum cropType);

        /// <summary>
        /// The StringBuilder mirrors camCaptureImageFile's buffer parameter, so its Capacity
        /// matters if the path is written back.
        /// </summary>
        bool Shoot(int deviceIndex, StringBuilder path);

        /// <summary>
        /// Takes width before height, like camSetResolution, unlike OpenCamera.
        /// </summary>
        bool SetResolution(int deviceIndex, int width, int height);
        /// <summary>
        /// 暂停采集
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="pauseVideoEnum"></param>
        /// <returns></returns>
        bool PauseCapture(int deviceIndex, PauseVideoEnum pauseVideoEnum);
        /// <summary>
        /// 获取UVC摄像头参数
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="para1"></param>
        /// <param name="para2"></param>
        /// <returns></returns>
        UVCParameterModel GetVideoParameter(int deviceIndex, UVCParameterTypeEnum para1, UVCParameterEnum para2);
        /// <summary>
        /// 设置UVC摄像头参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool SetVideoParameter(UVCParameterModel model);
        /// <summary>
        /// 当前设备是否支持自动聚焦
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        bool IsCanAutoFocus(int deviceIndex);
        /// <summary>
        /// 自动聚焦
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        bool AutoFocus(int deviceIndex);
        /// <summary>
        /// 设置合式格式
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="formatIndex"></param>
        /// <returns></returns>
        bool SetMediaType(int deviceIndex, int formatIndex);
        /// <summary>
        /// 开始录屏
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="devRect"></param>
        /// <param name="subIndex"></param>
        /// <param name="subRect"></param>
        /// <param name="micIndex"></param>
        /// <param name="switchMainVideoCb"></param>
        /// <param name="fps"></param>
        /// <param name="rotate"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="output"></param>
        /// <param name="audioPath"></param>
        /// <param name="kbps"></param>
        /// <returns></returns>
        bool StartRecordScreen(int devIndex, Rect devRect, int subIndex, Rect subRect, int micIndex, bool switchMainVideoCb, int fps, int rotate, int width, int height, string output, string audioPath, int kbps);
        /// <summary>
        /// 停止录屏
        /// </summary>
        /// <returns></returns>
        bool StopRecordScreen();
        /// <summary>
        /// 获取频率
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="lFreq"></param>
        /// <returns></returns>
        bool GetFrequency(int devIndex, ref int lFreq);
        /// <summary>
        /// 设置频率
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="lFreq"></param>
        /// <returns></returns>
        bool SetFrequency(int devIndex, int lFreq);
        /// <summary>
        /// 设置视辅助阅读
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="assistedReadingType"></param>
        /// <returns></returns>
        bool SetAssistedReading(int devIndex, int assistedReadingType);
        /// <summary>
        /// 获取视辅助阅读
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="assistedReadingType"></param>
        /// <returns></returns>
        bool GetAssistedReading(int devIndex, ref int assistedReadingType);
        /// <summary>
        /// 开启监控块
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="enable"></param>
        /// <param name="perMillinflate"></param>
        /// <returns></returns>
        bool SetAutoFit(int devIndex, bool enable, int perMillinflate);
        /// <summary>
        /// 调用XU指令
        /// </summary>
        /// <param name="devIndex"></param>
        /// <param name="bWrite">false-读 true-写</param>
        /// <param name="strParamName">参数名</param>
        /// <param name="nParamVal">参数值</param>
        /// <returns></returns>
        bool XuOperation(int devIndex, bool bWrite, string strParamName, ref int nParamVal);
    }

    /// <summary>
    /// Single-operation contract kept separate from ICaptureService.
    /// </summary>
    public interface ICaptureAudioDisplay
    {
        /// <summary>
        /// Reports success as bool, like the ICaptureService operations.
        /// </summary>
        bool AudioDisplay();
    }
    #endregion
}
