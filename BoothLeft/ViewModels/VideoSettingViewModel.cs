/*
 * Runs the video settings tab. It lists cameras and audio inputs from VideoInstance and tracks the
 * selected camera's formats, resolutions, frequency, autofocus and quality. User changes become
 * direct device calls or ChangeVideo events. Saved preferences (frequency, PTZ, output format,
 * microphone, compression, resolution) go through property setters that forward them to
 * SettingInstance and write them onto the LastSettingInstance entity, so loading the saved or
 * default values reapplies them. BaseEvent messages drive the rest: camera-open and hot-plug
 * messages call TakeDevice, discovery adds devices and language messages reload the labels. The
 * volatile isChange flag makes device-selection handling return early while Load or a camera
 * switch is in progress.
 */
using CmCaptureService.Enum;
using CmCaptureService.Enum.DeviceUVCEnum;
using CmCaptureService.Model;
using CommonLib.Events;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Event;
using MToolkit.Log;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Services.Entity;
using Services.Instances;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace BoothLeft.ViewModels
{
    /// <summary>
    /// Exposes bindable state and commands to the view and reacts to aggregated events. All device
    /// work goes through VideoInstance resolved from the container.
    /// </summary>
    public class VideoSettingViewModel : BindableBase
    {
        #region 依赖注入
        /// <summary>
        /// Resolved once in the constructor and used for every device query and setting call,
        /// including from the background task in SelectionResolutionChanged.
        /// </summary>
        private VideoInstance _videoInstance;
        private LanguageInstance _languageInstance;
        private IContainerProvider _containerProvider;
        private Prism.Events.IEventAggregator _event;
        private IDialogService _dialogService;
        #endregion

        #region 语言
        /// <summary>
        /// Localized label fields, filled by LoadLanguage from LanguageInstance keys and refilled
        /// whenever a Language message arrives.
        /// </summary>
        private string deviceTxt;
        private string resolutionTxt;
        private string videoFormatTxt;
        private string videoQualityTxt;
        private string frequencyTxt;
        private string afTxt;
        private string microphoneTxt;
        private string pipViewTxt;
        private string qualityGoodTxt;
        private string qualityExcellenTxt;
        private string onTxt;
        private string offTxt;
        private string aF_SText;
        private string aF_CText;
        private string videoCompressionText;
        private string standardCompressionText;
        private string lowCompressionText;
        private string highCompressionText;
        private string enableMicText;

        #endregion

        /// <summary>
        /// 点击
        /// </summary>
        public System.Windows.Input.ICommand SelectionDeviceChangedCommand { get; set; }
        public System.Windows.Input.ICommand SelectionResolutionChangedCommand { get; set; }
        public System.Windows.Input.ICommand SelectionFormatChangedCommand { get; set; }
        public System.Windows.Input.ICommand SetAFCommand { get; set; }
        public System.Windows.Input.ICommand SetFrequencyCommand { get; set; }
        public System.Windows.Input.ICommand SetQualityCommand { get; set; }

        #region 语言字段
        public string DeviceTxt
        {
            get { return deviceTxt; }
            set { SetProperty(ref deviceTxt, value); }
        }
        public string ResolutionTxt
        {
            get { return resolutionTxt; }
            set { SetProperty(ref resolutionTxt, value); }
        }
        public string VideoFormatTxt
        {
            get { return videoFormatTxt; }
            set { SetProperty(ref videoFormatTxt, value); }
        }
        public string VideoQualityTxt
        {
            get { return videoQualityTxt; }
            set
            {
                SetProperty(ref videoQualityTxt, value);
            }
        }
        public string FrequencyTxt
        {
            get { return frequencyTxt; }
            set { SetProperty(ref frequencyTxt, value); }
        }
        public string AFTxt
        {
            get { return afTxt; }
            set { SetProperty(ref afTxt, value); }
        }
        public string MicrophoneTxt
        {
            get { return microphoneTxt; }
            set { SetProperty(ref microphoneTxt, value); }
        }
        public string PIPViewTxt
        {
            get { return pipViewTxt; }
            set
            {
                SetProperty(ref pipViewTxt, value);
            }
        }
        public string QualityGoodTxt
        {
            get { return qualityGoodTxt; }
            set
            {
                SetProperty(ref qualityGoodTxt, value);
            }
        }
        public string QualityExcellenTxt
        {
            get { return qualityExcellenTxt; }
            set
            {
                SetProperty(ref qualityExcellenTxt, value);
            }
        }
        public string ONTxt
        {
            get { return onTxt; }
            set { SetProperty(ref onTxt, value); }
        }
        public string OFFTxt
        {
            get { return offTxt; }
            set { SetProperty(ref offTxt, value); }
        }
        public string AF_SText
        {
            get { return aF_SText; }
            set { SetProperty(ref aF_SText, value); }
        }
        public string AF_CText
        {
            get { return aF_CText; }
            set { SetProperty(ref aF_CText, value); }
        }
        public string VideoCompressionText
        {
            get { return videoCompressionText; }
            set { SetProperty(ref videoCompressionText, value); }
        }
        public string StandardCompressionText
        {
            get { return standardCompressionText; }
            set { SetProperty(ref standardCompressionText, value); }
        }
        public string LowCompressionText
        {
            get { return lowCompressionText; }
            set { SetProperty(ref lowCompressionText, value); }
        }
        public string HighCompressionText
        {
            get { return highCompressionText; }
            set
            {
                SetProperty(ref highCompressionText, value);
            }
        }
        public string EnableMicText
        {
            get { return enableMicText; }
            set { SetProperty(ref enableMicText, value); }
        }
        #endregion

        #region 字段
        /// <summary>
        /// Not referenced by any method in this class.
        /// </summary>
        private CancellationTokenSource _cts;
        private ObservableCollection<CameraDeviceModel> deviceInfos;
        private CameraDeviceModel currentDevice;
        private ObservableCollection<AudioModel> audios;
        /// <summary>
        /// -1 means no audio input is selected; the AudioIndex setter skips SetCurrentAudio for it.
        /// </summary>
        private int audioIndex = -1;
        /// <summary>
        /// Kept in step with CurrentDevice by its setter; -1 when the device is null or not in
        /// DeviceInfos.
        /// </summary>
        private int currentDeviceIndex = -1;
        private ObservableCollection<string> resolutionInfos;
        private string currentResolution;
        private ObservableCollection<CameraForamtModel> formatInfos;
        private CameraForamtModel currentFormat;

        private bool isCanFrequency;
        /// <summary>
        /// Every assignment through IsCanAF publishes SetAF, so the initial value here is not
        /// published until the property is first set.
        /// </summary>
        private bool isCanAF = false;
        //默认为true
        private bool isCanPTZ = true;
        //默认为false自动
        private bool frequencyValue = false;
        /// <summary>
        /// Bound quality switch; SetQuality sends its inverse as 0 or 1, so true gives 0.
        /// </summary>
        private bool videoQuality = true;
        private bool isEnableQuality = false;
        /// <summary>
        /// Index into OutputForamtTypeEnum by underlying value; the setter parses the number's
        /// string into that enum.
        /// </summary>
        private int outPutFormatIndex = 0;
        private bool isEnableMic = true;
        /// <summary>
        /// Index into CompressionTypeEnum by underlying value, converted the same way as
        /// outPutFormatIndex.
        /// </summary>
        private int compressionIndex = 0;
        private bool isOpenVideo = true;

        //判断是否在初始化阶段
        private volatile bool isChange = false;

        private string cacheResolution = string.Empty;
        #endregion

        /// <summary>
        /// Rebuilds the device and audio lists and the current camera's settings from
        /// VideoInstance, then reapplies the saved preferences. The constructor and RebackAddDevice
        /// messages call it.
        /// </summary>
        private void Load()
        {
            LogHelper.LogInfo("VideoSettingView Get Device Parameter");
            DeviceInfos = new ObservableCollection<CameraDeviceModel>(_videoInstance.GetVideoCollection());
            Audios = new ObservableCollection<AudioModel>(_videoInstance.GetAudioCollection());
            // Raised before CurrentDevice changes so that selection events fired by the combo box
            // while the lists are replaced return early in SelectionDeviceChanged.
            isChange = true;
            CurrentDevice = _videoInstance.GetCurrentVideo();
            if (CurrentDevice != null)
            {
                FormatInfos = new ObservableCollection<CameraForamtModel>(CurrentDevice.Formats);
                ResolutionInfos = new ObservableCollection<string>(CurrentDevice.DeviceResolution);
                CurrentFormat = CurrentDevice.CurrentFormat;
                CurrentResolution = CurrentDevice.CurrentResolution;
                GetFrequency();
                // Quality can be chosen only when the camera reports at least two formats; one
                // format leaves the switch disabled.
                IsEnableQuality = CurrentDevice.Formats.Count > 1 ? true : false;
            }
            else
            {
                // With no current camera, the format list is cleared to null while the resolution
                // list becomes empty, not null.
                FormatInfos = null;
                ResolutionInfos = new ObservableCollection<string>();
                CurrentResolution = null;
                CurrentFormat = null;
                FrequencyValue = false;
                IsEnableQuality = false;
            }
            // These assignments go through the property setters, so each one also calls
            // SettingInstance and writes its value back onto the entity GetLastSetting returns.
            LastSettingInstance lastSetting = _containerProvider.Resolve<LastSettingInstance>();
            LastSettingEntity last = lastSetting.GetLastSetting();
            // Replaces whatever FrequencyValue GetFrequency read from the camera a few lines
            // above.
            FrequencyValue = last.FrequencyType;
            IsCanPTZ = last.EnablePTZ;
            OutPutFormatIndex = last.OutPutFormat;
            IsEnableMic = last.EnableMic;
            CompressionIndex = last.CompressionType;
            // Cleared only after all saved values are applied, so device selection is blocked for
            // the whole load.
            isChange = false;

        }
        private void LoadLanguage()
        {
            DeviceTxt = _languageInstance.Read("SettingsPage_Video_Device");
            ResolutionTxt = _languageInstance.Read("SettingsPage_Video_Resolution");
            VideoFormatTxt = _languageInstance.Read("SettingsPage_Video_VideoFormat");
            VideoQualityTxt = _languageInstance.Read("SettingsPage_Video_VideoQuality");
            FrequencyTxt = _languageInstance.Read("SettingsPage_Video_Frequency");
            AFTxt = _languageInstance.Read("SettingsPage_Video_AF");
            MicrophoneTxt = _languageInstance.Read("SettingsPage_Video_Microphone");
            PIPViewTxt = _languageInstance.Read("SettingsPage_Video_Enable_PIP_View");
            QualityGoodTxt = _languageInstance.Read("SettingsPage_Video_Quality_Good");
            QualityExcellenTxt = _languageInstance.Read("SettingsPage_Video_Quality_Excellent");
            ONTxt = _languageInstance.Read("SettingsPage_Video_ON");
            OFFTxt = _languageInstance.Read("SettingsPage_Video_OFF");
            AF_SText = _languageInstance.Read("SettingPage_Video_AF-S");
            AF_CText = _languageInstance.Read("SettingPage_Video_AF-C");
            VideoCompressionText = _languageInstance.Read("SettingsPage_Video_Compression");
            EnableMicText = _languageInstance.Read("SettingsPage_Video_EnableMic");
            StandardCompressionText = _languageInstance.Read("SettingsPage_Video_StandardCompression");
            LowCompressionText = _languageInstance.Read("SettingsPage_Video_LowCompression");
            HighCompressionText = _languageInstance.Read("SettingsPage_Video_HighCompression");

        }

        /// <summary>
        /// Order matters: commands and the event subscription are set up first, the labels are
        /// loaded, then Load fills the lists, and only after that can the first audio input be
        /// selected.
        /// </summary>
        public VideoSettingViewModel(IContainerProvider containerProvider,
            Prism.Events.IEventAggregator @event,
            IDialogService dialogService
            )
        {
            _event = @event;
            _containerProvider = containerProvider;
            _dialogService = dialogService;
            _languageInstance = _containerProvider.Resolve<LanguageInstance>();
            _videoInstance = _containerProvider.Resolve<VideoInstance>();
            SelectionDeviceChangedCommand = new DelegateCommand<object>(SelectionDeviceChanged);
            SelectionResolutionChangedCommand = new DelegateCommand<object>(SelectionResolutionChanged);
            SelectionFormatChangedCommand = new DelegateCommand<object>(SelectionFormatChanged);
            SetAFCommand = new DelegateCommand(SetAF);
            SetFrequencyCommand = new DelegateCommand(SetFrequency);
            SetQualityCommand = new DelegateCommand(SetQuality);
            //订阅
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
            Load();
            // Load always assigns Audios, so it is non-null here; with no audio inputs AudioIndex
            // stays -1 and no audio device is set.
            if (Audios.Count > 0)
            {
                AudioIndex = 0;
            }
        }


        #region 字段

        public ObservableCollection<CameraDeviceModel> DeviceInfos
        {
            get { return deviceInfos; }
            set { SetProperty(ref deviceInfos, value); }
        }

        /// <summary>
        /// The camera box binds both the device and its index, so the index follows the device;
        /// otherwise the box would drop the device it was given.
        /// </summary>
        public CameraDeviceModel CurrentDevice
        {
            get { return currentDevice; }
            set
            {
                SetProperty(ref currentDevice, value);
                // With DeviceInfos null, or a camera not in the list, the index becomes -1; with
                // the camera third in the list it becomes 2.
                CurrentDeviceIndex = DeviceInfos?.IndexOf(value) ?? -1;
            }
        }

        public ObservableCollection<AudioModel> Audios
        {
            get { return audios; }
            set { SetProperty(ref audios, value); }
        }

        public int AudioIndex
        {
            get { return audioIndex; }
            set
            {
                SetProperty(ref audioIndex, value);
                // Only a non-null list and an index other than -1 reach SetCurrentAudio, so
                // clearing the selection does not change the audio device.
                if (Audios != null && value != -1)
                {
                    _videoInstance.SetCurrentAudio(Audios[value]);
                }
            }
        }
        public int CurrentDeviceIndex
        {
            get { return currentDeviceIndex; }
            set { SetProperty(ref currentDeviceIndex, value); }
        }

        public ObservableCollection<string> ResolutionInfos
        {
            get { return resolutionInfos; }
            set { SetProperty(ref resolutionInfos, value); }
        }
        public string CurrentResolution
        {
            get { return currentResolution; }
            set
            {
                SetProperty(ref currentResolution, value);
                // Every change, including reverts from the resolution task and nulls in Load, is
                // written onto the last-setting entity.
                _containerProvider.Resolve<LastSettingInstance>().GetLastSetting().Resolution = value;
            }
        }
        public ObservableCollection<CameraForamtModel> FormatInfos
        {
            get { return formatInfos; }
            set { SetProperty(ref formatInfos, value); }
        }
        public CameraForamtModel CurrentFormat
        {
            get { return currentFormat; }
            set { SetProperty(ref currentFormat, value); }
        }
        public bool IsCanAF
        {
            get { return isCanAF; }
            set
            {
                SetProperty(ref isCanAF, value);
                // The boolean is sent as 0 or 1 and is published on every set, even when
                // SetProperty found no change.
                var para = new Dictionary<string, Object> { { "value", Convert.ToInt32(IsCanAF) } };
                _event.PublishEvent(EventEnum.SetAF, para);
            }
        }
        public bool IsCanPTZ
        {
            get { return isCanPTZ; }
            set
            {
                SetProperty(ref isCanPTZ, value);
                // Stores the choice on the last-setting entity before publishing SetPTZ, so it is
                // saved even if no subscriber handles the event.
                _containerProvider.Resolve<LastSettingInstance>().GetLastSetting().EnablePTZ = value;
                var para = new Dictionary<string, Object> { { "value", Convert.ToInt32(IsCanPTZ) } };
                _event.PublishEvent(EventEnum.SetPTZ, para);

            }
        }
        public bool IsCanFrequency
        {
            get { return isCanFrequency; }
            set { SetProperty(ref isCanFrequency, value); }
        }
        public bool FrequencyValue
        {
            get { return frequencyValue; }
            set
            {
                SetProperty(ref frequencyValue, value);
                // Only the saved preference is updated here; the camera itself changes through
                // SetFrequency when the command runs.
                _containerProvider.Resolve<LastSettingInstance>().GetLastSetting().FrequencyType = value;
            }
        }
        public bool VideoQuality
        {
            get { return videoQuality; }
            set { SetProperty(ref videoQuality, value); }
        }
        public bool IsEnableQuality
        {
            get { return isEnableQuality; }
            set { SetProperty(ref isEnableQuality, value); }
        }
        public int OutPutFormatIndex
        {
            get { return outPutFormatIndex; }
            set
            {
                SetProperty(ref outPutFormatIndex, value);
                // Enum.Parse on the number's text maps an index straight to the enum value with
                // that number, e.g. index 2 becomes "2" and then the member whose value is 2.
                _containerProvider.Resolve<SettingInstance>().SetOutputFormatType((OutputForamtTypeEnum)Enum.Parse(typeof(OutputForamtTypeEnum), value.ToString()));
                _containerProvider.Resolve<LastSettingInstance>().GetLastSetting().OutPutFormat = value;
            }
        }
        public bool IsEnableMic
        {
            get { return isEnableMic; }
            set
            {
                SetProperty(ref isEnableMic, value);
                // SettingInstance gets the new state first, then the last-setting entity stores it
                // for the next Load.
                _containerProvider.Resolve<SettingInstance>().SetIsEnableMic(value);
                _containerProvider.Resolve<LastSettingInstance>().GetLastSetting().EnableMic = value;
            }
        }

        public int CompressionIndex
        {
            get { return compressionIndex; }
            set
            {
                SetProperty(ref compressionIndex, value);
                // Converted like OutPutFormatIndex, then stored as the plain int on the
                // last-setting entity.
                _containerProvider.Resolve<SettingInstance>().SetCompressionType((CompressionTypeEnum)Enum.Parse(typeof(CompressionTypeEnum), value.ToString()));
                _containerProvider.Resolve<LastSettingInstance>().GetLastSetting().CompressionType = value;
            }
        }
        public bool IsOpenVideo
        {
            get { return isOpenVideo; }
            set { SetProperty(ref isOpenVideo, value); }
        }

        #endregion

        #region 命令

        /// <summary>
        /// Switches cameras when the user picks another one. Non-USB, known-type cameras must pass
        /// a network login check, and a failed check opens an account dialog.
        /// </summary>
        private void SelectionDeviceChanged(object obj)
        {
            SelectionChangedEventArgs eventArgs = obj as SelectionChangedEventArgs;
            try
            {
                // A selection that only adds or only removes items is ignored, e.g. the first fill
                // of an empty box where RemovedItems is empty.
                if (eventArgs.AddedItems.Count < 1 || eventArgs.RemovedItems.Count < 1)
                {
                    return;
                }
                //判断是否第一次进入
                if (!isChange)
                {
                    // Raising the flag here makes selection events raised while this switch runs,
                    // such as those caused by setting CurrentDevice below, return at the else
                    // branch.
                    isChange = true;
                }
                else
                {
                    return;
                }
                if (isChange)
                {
                    // The combo box has already moved CurrentDeviceIndex to the new entry, so the
                    // newly chosen camera is read through it.
                    CameraDeviceModel model = DeviceInfos[CurrentDeviceIndex];
                    // USB cameras and unknown types open directly. Other types must pass the
                    // network login check first.
                    if (model.CameraType != CameraTypeEnum.USB && model.CameraType != CameraTypeEnum.Unknown)
                    {
                        // Uses the account and password stored on the model; only a false result
                        // opens the dialog.
                        if (!_videoInstance.CheckNetDevAuthentication(model.DeviceIndex, model.Account, model.Password))
                        {
                            DialogParameters param = new DialogParameters();
                            param.Add("index", model.DeviceIndex);
                            param.Add("account", model.Account);
                            param.Add("password", model.Password);
                            // The callback keeps eventArgs from the outer call so it can fall back
                            // to the camera that was deselected.
                            _dialogService.ShowDialog("AccountDialog", param, delegate (IDialogResult r)
                            {
                                if (r.Result == ButtonResult.OK)
                                {
                                    // The dialog's entries replace the model's credentials before
                                    // ChangeVideo is published, so the open attempt uses them.
                                    string account = r.Parameters.GetValue<string>("Account");
                                    string password = r.Parameters.GetValue<string>("Password");
                                    model.Account = account;
                                    model.Password = password;
                                    // The video view is hidden during the switch; TakeDevice sets
                                    // IsOpenVideo back to true when the opened camera is reported.
                                    IsOpenVideo = false;
                                    _event.PublishVideoEvent(VideoEnum.ChangeVideo, DeviceInfos[CurrentDeviceIndex]);
                                }
                                else
                                {
                                    // Cleared first and then set to the deselected camera, so the
                                    // box and CurrentDeviceIndex return to the previous selection
                                    // when the dialog is cancelled.
                                    CurrentDevice = null;
                                    if (eventArgs.RemovedItems.Count > 0)
                                    {
                                        CurrentDevice = eventArgs.RemovedItems[0] as CameraDeviceModel;
                                    }
                                    //没有充足的权限获取就隐藏按钮
                                    if (CurrentDevice == null)
                                    {
                                        // Reached when there was no previous camera to fall back
                                        // to; value 1 is sent with DisableEnableBtn.
                                        var para = new Dictionary<string, Object>()
                                    {
                                        { "value",1 },
                                    };
                                        _event.PublishEvent(EventEnum.DisableEnableBtn, para);
                                    }
                                }
                            }, "CommonDialogWindow");
                        }
                        else
                            _event.PublishVideoEvent(VideoEnum.ChangeVideo, DeviceInfos[CurrentDeviceIndex]);
                    }
                    else
                    {
                        // USB and unknown-type cameras skip the login check and are switched at
                        // once.
                        IsOpenVideo = false;
                        _event.PublishVideoEvent(VideoEnum.ChangeVideo, DeviceInfos[CurrentDeviceIndex]);
                    }
                }
                // Reset on every path that got past the guard, so the next user selection is
                // handled.
                isChange = false;
            }
            catch (Exception es)
            {
                // Any exception, such as a null eventArgs or a bad index, is logged and the guard
                // reset so selection keeps working.
                isChange = false;
                LogHelper.LogError(es);
            }
        }

        /// <summary>
        /// Applies a newly selected format: the device takes the format, its resolution list and
        /// that list's first resolution, then the camera is reopened through ChangeVideo.
        /// </summary>
        private void SelectionFormatChanged(object obj)
        {
            SelectionChangedEventArgs eventArgs = obj as SelectionChangedEventArgs;
            if (eventArgs.AddedItems.Count > 0 && eventArgs.RemovedItems.Count > 0)
            {
                IsOpenVideo = false;
                CurrentDevice.CurrentFormat = CurrentFormat;
                CurrentDevice.DeviceResolution = CurrentFormat.Resolutions;
                // Needs at least one resolution in the chosen format, since the first entry
                // becomes the current resolution.
                CurrentDevice.CurrentResolution = CurrentFormat.Resolutions[0];
                _event.PublishVideoEvent(VideoEnum.ChangeVideo, CurrentDevice);
            }
        }

        private void SelectionResolutionChanged(object obj)
        {
            SelectionChangedEventArgs eventArgs = obj as SelectionChangedEventArgs;
            // Runs only for a real change: a non-null choice, a user-made selection with both
            // added and removed items, and a value different from the device's current resolution.
            if (CurrentResolution != null && eventArgs.AddedItems.Count > 0 && eventArgs.RemovedItems.Count > 0 && CurrentDevice.CurrentResolution != CurrentResolution)
            {
                IsOpenVideo = false;
                //关闭视频流数据保存
                CurrentDevice.isRendering = false;
                // SetResolution runs off the UI thread, so the UI stays responsive while the
                // device reconfigures; it works on the device and resolution chosen now.
                var device = CurrentDevice;
                // Captured before the task starts, so later changes to CurrentDevice or
                // CurrentResolution do not affect this request.
                var resolution = CurrentResolution;
                var task = Task.Factory.StartNew(() =>
                {
                    // On success the device model records the new resolution; otherwise the bound
                    // value is set back to the device's old one, which also rewrites the saved
                    // resolution.
                    if (_videoInstance.SetResolution(device, resolution))
                    {
                        device.CurrentResolution = resolution;
                    }
                    else
                    {
                        CurrentResolution = device.CurrentResolution;
                    }
                    //开启视频流数据保存
                    device.isRendering = true;
                    // Rendering and the video view are re-enabled whether or not the resolution
                    // was accepted.
                    IsOpenVideo = true;
                });
            }
        }
        #endregion


        #region 频率
        /// <summary>
        /// 获取频率
        /// </summary>
        private void GetFrequency()
        {
            // Filled by GetFrequency through the ref argument when the camera supports it.
            int value = 0;
            // A false result marks frequency as unsupported and leaves FrequencyValue as it was.
            bool result = _videoInstance.GetFrequency(CurrentDevice.DeviceIndex, ref value);
            if (result)
            {
                IsCanFrequency = true;
                //1/2/4和2/3/4是一个接口，1是50Hz,2是60Hz
                FrequencyValue = value == 1 ? true : false;
            }
            else
            {
                IsCanFrequency = false;
            }
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        private void SetFrequency()
        {
            if (CurrentDevice != null)
            {
                // Maps the bound switch back to the device code: true sends 1, false sends 2.
                _videoInstance.SetFrequency(CurrentDevice.DeviceIndex, FrequencyValue ? 1 : 2);
            }
            else
            {
                // With no camera nothing is sent and the switch is inverted, putting the bound
                // value back.
                FrequencyValue = !FrequencyValue;
            }
        }
        #endregion

        #region AF
        /// <summary>
        /// 设置AF
        /// </summary>
        private void SetAF()
        {
            if (CurrentDevice != null)
            {
                // Uses the same camera-control focus parameter that TakeDevice reads to decide
                // IsCanAF.
                _videoInstance.SetVideoParameter(new VideoParameterEntity()
                {
                    DeviceIndex = CurrentDevice.DeviceIndex,
                    Para1 = (int)UVCParameterTypeEnum.CameraControl_Property,
                    Para2 = (int)UVCParameterEnum.Focus,
                    Flag = IsCanAF ? 0 : 1
                });

            }
            else
            {
                // Without a camera the AF switch is inverted back; through the setter this also
                // publishes SetAF.
                IsCanAF = !IsCanAF;
            }
        }
        #endregion

        #region 第三路
        private void SetQuality()
        {
            if (CurrentDevice != null)
            {
                // The media type is the inverse of VideoQuality as an int: true sends 0, false
                // sends 1, for the device index reported by GetCurrentInfo.
                this._videoInstance.SetMediaType(_videoInstance.GetCurrentInfo().Index, Convert.ToInt32(!VideoQuality));
                CameraDeviceModel cameraDeviceModel = this._videoInstance.GetCurrentVideo();
                // The media type change can change the camera's resolution list, so both the list
                // and the selection are reread from the current video.
                CurrentResolution = cameraDeviceModel.CurrentResolution;
                ResolutionInfos = new ObservableCollection<string>(cameraDeviceModel.DeviceResolution);
            }
            else
            {
                // With no camera the quality switch is inverted back and nothing is sent.
                VideoQuality = !VideoQuality;
            }
        }
        #endregion

        #region 事件发布与订阅
        /// <summary>
        /// 接收消息
        /// </summary>
        /// <param name="baseEntity"></param>
        private void ReceiveMsg(BaseEntity baseEntity)
        {
            // Actions not listed here are ignored; the payload is cast with as, so a mismatched
            // entity arrives as null.
            switch (baseEntity.Action)
            {
                case ActionEnum.Event:
                    ReceiveEventMsg(baseEntity.Entity as EventEntity);
                    break;
                case ActionEnum.Video:
                    ReceiveVideoMsg(baseEntity.Entity as VideoEntity);
                    break;
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
            }
        }
        /// <summary>
        /// 接收事件消息并处理
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveEventMsg(EventEntity entity)
        {
            switch (entity.EventAction)
            {
                case EventEnum.DefaultSettings:
                    // Applies the default settings through the same setters Load uses, so each one
                    // also reaches SettingInstance and is written onto the last-setting entity.
                    LastSettingInstance lastSetting = _containerProvider.Resolve<LastSettingInstance>();
                    LastSettingEntity last = lastSetting.GetDefaultLastSetting();
                    FrequencyValue = last.FrequencyType;
                    IsCanPTZ = last.EnablePTZ;
                    OutPutFormatIndex = last.OutPutFormat;
                    IsEnableMic = last.EnableMic;
                    CompressionIndex = last.CompressionType;
                    break;
                case EventEnum.EnterPapersDesign:
                    // Hides the video while the papers design screen is active; EnterMainPage
                    // shows it again.
                    IsOpenVideo = false;
                    break;
                case EventEnum.EnterMainPage:
                    IsOpenVideo = true;
                    break;
                // The video screen has opened a camera, picked here or elsewhere: it is the one
                // the tab now shows and sets.
                case EventEnum.DeviceModel:
                    TakeDevice(entity.EventModel as CameraDeviceModel);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 接收视频消息并处理
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveVideoMsg(VideoEntity entity)
        {
            // Cast once for every video action; RebackAddDevice does not use it.
            CameraDeviceModel para = entity.DeviceModel as CameraDeviceModel;
            switch (entity.VideoAction)
            {

                case VideoEnum.HotDeviceChange:
                    TakeDevice(para);
                    break;
                //添加设备回退
                case VideoEnum.RebackAddDevice:
                    // Shows the video again and rebuilds everything from VideoInstance, including
                    // the saved preferences.
                    IsOpenVideo = true;
                    Load();
                    break;
                case VideoEnum.DiscoveredDevice:
                    // A discovered camera is added only when neither its DeviceIndex nor its
                    // DeviceName is already listed, e.g. a new index with a known name is still
                    // skipped.
                    var exist = DeviceInfos.Any(x => x.DeviceIndex == para.DeviceIndex);
                    var existName = DeviceInfos.Any(x => x.DeviceName == para.DeviceName);
                    if (!exist && !existName)
                    {
                        DeviceInfos.Add(para);
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows and sets the given camera, and enables the boxes again.
        /// </summary>
        private void TakeDevice(CameraDeviceModel para)
        {
            if (para != null)
            {
                //清空当前设备
                CurrentDevice = null;
                // Clearing first makes SetProperty see a change even when the same model instance
                // is passed again, so bindings and the index refresh.
                CurrentDevice = para;
                FormatInfos = new ObservableCollection<CameraForamtModel>(para.Formats);
                ResolutionInfos = new ObservableCollection<string>(para.DeviceResolution);
                // Also written onto the last-setting entity by the CurrentResolution setter.
                CurrentResolution = para.CurrentResolution;
                CurrentFormat = para.CurrentFormat;
                GetFrequency();
                // AF is reported as available only when the device flag is Auto or AutoAndManual.
                // Each assignment publishes SetAF, so this can publish twice.
                IsCanAF = false;
                // The focus control's flag decides whether AF is offered; any other flag leaves
                // IsCanAF false.
                VideoParameterEntity param = _videoInstance.GetVideoParameter(para.DeviceIndex, (int)UVCParameterTypeEnum.CameraControl_Property, (int)UVCParameterEnum.Focus);
                if (param.Flag == (int)UVCFlagTypeEnum.Auto || param.Flag == (int)UVCFlagTypeEnum.AutoAndManual)
                {
                    IsCanAF = true;
                }
                // As in Load, quality is selectable only with two or more formats.
                IsEnableQuality = para.Formats.Count > 1 ? true : false;
            }
            // Runs even for a null camera, so the video view is always shown again after an open
            // or hot-plug message.
            IsOpenVideo = true;
        }
        #endregion
    }
}
