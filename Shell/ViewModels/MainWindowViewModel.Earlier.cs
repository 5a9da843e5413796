/*
 * Drives the main window of a camera-viewing shell. On load it fills four Prism regions and
 * settles a license code; once a code is stored, it picks and opens a camera, decides whether a
 * no-camera notice shows, and opens configured touch-panel HID devices. App-wide messages arrive
 * on one aggregated BaseEvent channel and are routed either to event handling (window state,
 * side-menu swap, split and file mode, activation window) or to video handling (device status,
 * page init). An AutoResetEvent links the two paths: Loaded sets it when a license code is stored,
 * and an InitPage message waits on it before SetMainVideoModel runs. Touch-panel reports are
 * turned into a ReceiveTypeEnum value, republished on the same channel, and one value toggles the
 * window between maximized and minimized.
 */
using CmCaptureService.Enum;
using CmCaptureService.Model;
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Event;
using HIDToolkit;
using MToolkit.Log;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Services.Entity;
using Services.Instances;
using Shell.Views;
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Shell.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        private IContainerProvider _containerProvider;
        private IRegionManager _regionManager;// 區域導航
        private IEventAggregator _event;// 事件聚合器
        private VideoInstance _videoInstance;
        private IDialogService _dialogService;
        /// <summary>
        /// Records which view mode is active, so the next video message can first publish an exit
        /// for split or file mode. It starts as Video, meaning there is nothing to leave.
        /// </summary>
        private CurrentAppTypeEnum currentType = CurrentAppTypeEnum.Video;
        /// <summary>
        /// Holds the last device-picker window built in SetMainVideoModel. While that window is
        /// active, DeviceStatus messages are ignored. The field stays null until the picker is
        /// first shown.
        /// </summary>
        private DeviceList deviceList;
        /// <summary>
        /// Starts unsignaled and is set by Loaded once a license code has been stored. An InitPage
        /// message waits on it, and because it is auto-reset, each Set lets exactly one waiter
        /// through.
        /// </summary>
        private AutoResetEvent _autoResetEvent = new AutoResetEvent(false);

        public MainWindowViewModel(IRegionManager regionManager, IContainerProvider containerProvider, IEventAggregator @event,IDialogService dialogService)
        {
            this._containerProvider = containerProvider;
            this._regionManager = regionManager;
            this._event = @event;
            _dialogService = dialogService;
            // The shared video service is resolved once here and used for device lists, the
            // current video and network authentication.
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            LoadedCommand = new DelegateCommand(Loaded);
            CloseCommand = new DelegateCommand(Close);
            title = ConfigurationHelper.Read("SoftWareName");
            // The subscription is made in the constructor so that messages published once the
            // regions load already reach ReceiveMsg.
            _event.GetEvent<BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            //解決XP左右選單亂掉的問題
            SetMenuDropAlignment();
            LastSettingInstance lastSettingInstance = _containerProvider.Resolve<LastSettingInstance>();
            LanguageInstance languageInstance = _containerProvider.Resolve<LanguageInstance>();
            // The language saved in the last settings is applied before Loaded navigates the
            // regions.
            languageInstance.ChangeCurrentLanguage(lastSettingInstance.GetLastSetting().Language);

            _hidService = _containerProvider.Resolve<IHidService>();
            _hidService.InitHidDevices();
            // Kept in a field so that every read thread started by OpenTouchPanel gets the same
            // callback instance.
            _receiveHidData = ReceiveHidData;
        }

        public ICommand LoadedCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        #region Property

        private IHidService _hidService;
        Action<string, byte[]> _receiveHidData;

        private string title;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// The left and right side bars start in grid columns 0 and 2. ReverseSideMenu swaps the
        /// column and alignment of both bars together, so each bar takes the other's place.
        /// </summary>
        private int leftGridColumn = 0;

        public int LeftGridColumn
        {
            get { return leftGridColumn; }
            set { SetProperty(ref leftGridColumn, value); }
        }

        private HorizontalAlignment leftGridAlignment = HorizontalAlignment.Left;

        public HorizontalAlignment LeftGridAlignment
        {
            get { return leftGridAlignment; }
            set { SetProperty(ref leftGridAlignment, value); }
        }

        private int rightGridColumn = 2;

        public int RightGridColumn
        {
            get { return rightGridColumn; }
            set { SetProperty(ref rightGridColumn, value); }
        }

        private HorizontalAlignment rightGridAlignment = HorizontalAlignment.Right;

        public HorizontalAlignment RightGridAlignment
        {
            get { return rightGridAlignment; }
            set { SetProperty(ref rightGridAlignment, value); }
        }

        /// <summary>
        /// Set when the license checks fail or when OpenActivateWindow arrives. While it is true,
        /// DeviceStatus messages do not open video or reopen the touch panel.
        /// </summary>
        private bool isShowActivation = false;
        public bool IsShowActivation
        {
            get { return isShowActivation; }
            set { SetProperty(ref isShowActivation, value); }
        }

        /// <summary>
        /// Loaded from configuration at the end of SetMainVideoModel and cleared by a
        /// DisableReference message.
        /// </summary>
        private bool isEnableGestrueReference = false;
        public bool IsEnableGestrueReference
        {
            get { return isEnableGestrueReference; }
            set { SetProperty(ref isEnableGestrueReference, value); }
        }

        #endregion

        #region Method

        /// <summary>
        /// Region navigation runs first; license checking follows.
        /// </summary>
        private void Loaded()
        {
            _regionManager.RequestNavigate("ContentRegion", "MainVideo");
            _regionManager.RequestNavigate("CenterBarRegion", "BoothCenterMenu");
            _regionManager.RequestNavigate("RightBarRegion", "BoothRightMenu");
            _regionManager.RequestNavigate("LeftBarRegion", "BoothLeftMenu");

            //檢查Code
            string companyInfo = ConfigurationHelper.Read("Company");
            // With no Company setting, a fixed placeholder code is stored. It is not blank, so
            // SetMainVideoModel will proceed.
            if (string.IsNullOrWhiteSpace(companyInfo))
            {
                _containerProvider.Resolve<SettingInstance>().SetLicencesCode("xxxx-xxxx-xxxx-xxxx");
                _autoResetEvent.Set();
            }
            else
            {
                // The local license is tried first. Code 0 counts as valid, its Msg becomes the
                // license code, and the return skips the network check.
                LicenseModel localLicenseModel = LicenseHelper.CheckLocalLicense();
                switch (localLicenseModel.code)
                {
                    case 0:
                        _containerProvider.Resolve<SettingInstance>().SetLicencesCode(localLicenseModel.Msg);
                        _autoResetEvent.Set();
                        return;
                }
                LicenseModel networkLicenseModel = LicenseHelper.CheckNetworkLicense();
                switch (networkLicenseModel.code)
                {
                    case 0:
                        _containerProvider.Resolve<SettingInstance>().SetLicencesCode(networkLicenseModel.Msg);
                        _autoResetEvent.Set();
                        break;

                    // Any nonzero network result shows the activation window and leaves the reset
                    // event unsignaled, so an InitPage handler waiting on it stays blocked. On
                    // this path, video setup continues through CloseActivateWindow, which calls
                    // SetMainVideoModel directly.
                    default:
                        IsShowActivation = true;
                        break;
                }
            }
        }

        /// <summary>
        /// When the system reports that drop-down menus are right-aligned with their menu item,
        /// false is written into the private static cache field through reflection, which affects
        /// only this process. If the field is not found, nothing changes.
        /// </summary>
        private void SetMenuDropAlignment()
        {
            if (SystemParameters.MenuDropAlignment)
            {
                Type t = typeof(SystemParameters);
                string fieldName = "_menuDropAlignment";
                BindingFlags bf = BindingFlags.Static | BindingFlags.NonPublic;
                FieldInfo info = t.GetField(fieldName, bf);
                if (info != null)
                {
                    info.SetValue(null, false);
                }
            }
        }

        /// <summary>
        /// The touch panel service is disposed before the application is shut down.
        /// </summary>
        private void Close()
        {
            CloseTouchPanel();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The window state is changed on the UI dispatcher, and Invoke blocks the caller until
        /// that is done.
        /// </summary>
        private void Minimize()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Application.Current.MainWindow.WindowState = System.Windows.WindowState.Minimized;
            }));
        }
        /// <summary>
        /// The payload is cast with as, so a payload of another type reaches the handler as null.
        /// Other actions, including the Ch9323 messages this class publishes itself, fall to
        /// default and are ignored here.
        /// </summary>
        private void ReceiveMsg(BaseEntity entity)
        {
            switch (entity.Action)
            {
                case ActionEnum.Video:
                    ReceiveVideoMsg(entity.Entity as VideoEntity);
                    break;

                case ActionEnum.Event:
                    ReceiveEventMsg(entity.Entity as EventEntity);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Handles window-level events, and keeps currentType in step with split and file mode so
        /// that ReceiveVideoMsg knows what to close.
        /// </summary>
        private void ReceiveEventMsg(EventEntity entity)
        {
            switch (entity.EventAction)
            {
                case EventEnum.Minimize:
                    Minimize();
                    break;

                case EventEnum.CloseApp:
                    Close();
                    break;

                case EventEnum.ReverseSideMenu:
                    if (LeftGridAlignment == HorizontalAlignment.Left)
                    {
                        LeftGridColumn = 2;
                        LeftGridAlignment = HorizontalAlignment.Right;

                        RightGridColumn = 0;
                        RightGridAlignment = HorizontalAlignment.Left;
                    }
                    else
                    {
                        LeftGridColumn = 0;
                        LeftGridAlignment = HorizontalAlignment.Left;

                        RightGridColumn = 2;
                        RightGridAlignment = HorizontalAlignment.Right;
                    }
                    break;

                case EventEnum.EnterSplit:
                    currentType = CurrentAppTypeEnum.Split;
                    break;

                // Only a selected file switches to File mode; a deselection leaves the current
                // mode unchanged.
                case EventEnum.SelectedFile:
                    if ((entity.EventModel as FileEntity).IsSelected)
                    {
                        currentType = CurrentAppTypeEnum.File;
                    }
                    break;

                case EventEnum.ClosedFile:
                case EventEnum.ExitSplit:
                    currentType = CurrentAppTypeEnum.Video;
                    break;
                // Hiding the activation window reruns camera setup directly, without waiting on
                // the reset event.
                case EventEnum.CloseActivateWindow:
                    IsShowActivation = false;
                    SetMainVideoModel();
                    break;
                case EventEnum.OpenActivateWindow:
                    // The no-camera notice is turned on before the activation window is shown.
                    // This same message comes back to ReceiveEventMsg, where ShowNoCameraInfo has
                    // no case and is ignored.
                    _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                    {
                        Action = ActionEnum.Event,
                        Message = "Set No Camera Info",
                        Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value = 1 }
                    });//打開無攝影機資訊
                    IsShowActivation = true;
                    break;
                case EventEnum.DisableReference:
                    IsEnableGestrueReference = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Before a video message is handled, split or file mode is left by publishing ExitSplit or
        /// ClosedFile. This class also receives those events, and they set currentType back to
        /// Video.
        /// </summary>
        private void ReceiveVideoMsg(VideoEntity entity)
        {
            switch (currentType)
            {
                case CurrentAppTypeEnum.Video:
                    break;
                case CurrentAppTypeEnum.Split:
                    _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                    {
                        Action = ActionEnum.Event,
                        Message = "Exit Split",
                        Entity = new EventEntity() { EventAction = EventEnum.ExitSplit }
                    });
                    break;

                case CurrentAppTypeEnum.File:
                    _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                    {
                        Action = ActionEnum.Event,
                        Message = "Close File",
                        Entity = new EventEntity() { EventAction = EventEnum.ClosedFile }
                    });
                    break;
                default:
                    break;
            }
            // The ChangeVideo and OpenVideo messages this class publishes also pass through here
            // and fall to default.
            switch (entity.VideoAction)
            {
                case VideoEnum.DeviceStatus:
                    CameraDeviceModel curDeviceModel = entity.DeviceModel as CameraDeviceModel;

                    //打開視訊,首次進入&機選頁
                    if (!IsShowActivation && (deviceList == null || !deviceList.IsActive))
                    {
                        CloseTouchPanel();
                        // A status message with no camera model turns the no-camera notice on.
                        if (curDeviceModel == null)
                        {
                            LogHelper.LogInfo("No Camera Info");
                            _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                            {
                                Action = ActionEnum.Event,
                                Message = "Set No Camera Info",
                                Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value=1}
                            });//打開無攝影機資訊
                        }
                        else
                        {
                            // If the model is present but the collection has no Camera-type
                            // device, nothing is published, yet the touch panel is still reopened
                            // below.
                            if (_videoInstance.GetVideoCollection().Any(x => x.CameraType == CameraTypeEnum.Camera))
                            {
                                LogHelper.LogInfo("has Camera Info");
                                // The switch goes to the first Camera-type device in the
                                // collection, not to the device named in the message.
                                curDeviceModel = (_videoInstance.GetVideoCollection().Where(x => x.CameraType == CameraTypeEnum.Camera)).First();
                                _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                                {
                                    Action = ActionEnum.Video,
                                    Message = "Change Video",
                                    Entity = new VideoEntity() { VideoAction = VideoEnum.ChangeVideo, DeviceModel = curDeviceModel}
                                });//打開視訊

                                _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                                {
                                    Action = ActionEnum.Event,
                                    Message = "Set No Camera Info",
                                    Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value = 0 }
                                });//關閉無攝影機資訊
                            }
                        }
                        // HID devices are listed again before OpenTouchPanel looks them up, since
                        // CloseTouchPanel has just disposed the service.
                        _hidService.InitHidDevices();
                        OpenTouchPanel();
                    }
                    break;

                case VideoEnum.InitPage:
                    // Waits until Loaded has stored a license code.
                    _autoResetEvent.WaitOne();
                    SetMainVideoModel();
                    break;

                default:
                    break;
            }
        }

        //設定視訊參數
        public void SetMainVideoModel()
        {
            // Queued on the UI dispatcher with InvokeAsync, so the caller returns at once. Nothing
            // runs while the stored license code is blank.
            Application.Current.Dispatcher.InvokeAsync(new Action(() =>
           {
               if (!string.IsNullOrWhiteSpace(_containerProvider.Resolve<SettingInstance>().GetLicencesCode()))
               {
                   var devices = _videoInstance.GetVideoCollection();
                   CameraDeviceModel model = null;
                   // A Camera-type device must exist for this branch; the device chosen below need
                   // not be of that type.
                   if (devices.Count > 0 && devices.Any(x => x.CameraType == CameraTypeEnum.Camera))
                   {
                       LastSettingInstance lastSettingInstance = _containerProvider.Resolve<LastSettingInstance>();
                       LastSettingEntity lastSetting = lastSettingInstance.GetLastSetting();

                       // The device saved in the last settings is preferred, otherwise the first
                       // device in the list is used. The presence test compares VID and PID
                       // exactly, while the lookup upper-cases both sides. For example, saved
                       // "ABCD"/"12EF" selects a device reporting "ABCD"/"12EF".
                       if (devices.Any(x => x.DeviceVID == lastSetting.DeviceVid && x.DevicePID == lastSetting.DevicePid))
                       {
                           model = devices.Where(x => x.DeviceVID.ToUpper() == (lastSetting.DeviceVid.ToUpper())).Where(x => x.DevicePID.ToUpper() == (lastSetting.DevicePid.ToUpper())).First();
                       }
                       else
                       {
                           model = devices.First();
                       }

                       // A video is opened only when none is current; a video that is already
                       // running is left as it is.
                       CameraDeviceModel curDevice = _videoInstance.GetCurrentVideo();//app为前景应用时，选择视频为另一台摄像机
                       //打开视讯
                       if (curDevice == null)
                       {
                           //先进行認證再開啟影像
                           if (!string.IsNullOrWhiteSpace(model.IP))
                           {
                               if (!_videoInstance.CheckNetDevAuthentication(model.DeviceIndex, model.Account, model.Password))
                               {
                                   DialogParameters keyValuePairs = new DialogParameters();
                                   keyValuePairs.Add("index", model.DeviceIndex);
                                   keyValuePairs.Add("account", model.Account);
                                   keyValuePairs.Add("password", model.Password);
                                   _dialogService.ShowDialog("AccountDialog", keyValuePairs, r =>
                                   {
                                       if (r.Result == ButtonResult.OK)
                                       {
                                           string account = r.Parameters.GetValue<string>("Account");
                                           string password = r.Parameters.GetValue<string>("Password");

                                           //重設參數
                                           model.Account = account;
                                           model.Password = password;

                                           _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                                           {
                                               Action = ActionEnum.Video,
                                               Message = "Open Video",
                                               Entity = new VideoEntity() { VideoAction = VideoEnum.OpenVideo, DeviceModel = model }
                                           });//打开视频
                                       }
                                   }, "CommonDialogWindow");
                               }
                               else
                               {
                                   _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                                   {
                                       Action = ActionEnum.Video,
                                       Message = "Open Video",
                                       Entity = new VideoEntity() { VideoAction = VideoEnum.OpenVideo, DeviceModel = model }
                                   });//打开视频
                               }
                           }
                           else
                           {
                               _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                               {
                                   Action = ActionEnum.Video,
                                   Message = "Open Video",
                                   Entity = new VideoEntity() { VideoAction = VideoEnum.OpenVideo, DeviceModel = model }
                               });//打开视频
                           }
                       }

                       // The notice is hidden whenever a Camera-type device exists, even if
                       // opening waits on the account dialog.
                       _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                       {
                           Action = ActionEnum.Event,
                           Message = "Set No Camera Info",
                           Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value = 0 }
                       });//關閉無攝影機資訊

                       OpenTouchPanel();
                   }
                   else
                   {
                       // Devices exist but none is Camera type, so the picker is shown modally
                       // over the main window. A true result hides the notice; any other result
                       // shows it.
                       if (devices.Count > 0)
                       {
                           deviceList = new DeviceList();
                           deviceList.Owner = Application.Current.MainWindow;
                           if (deviceList.ShowDialog() == true)
                           {
                               _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                               {
                                   Action = ActionEnum.Event,
                                   Message = "Set No Camera Info",
                                   Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value = 0 }
                               });//關閉無攝影機資訊
                           }
                           else
                           {
                               _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                               {
                                   Action = ActionEnum.Event,
                                   Message = "Set No Camera Info",
                                   Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value = 1 }
                               });//打開無攝影機資訊
                           }
                       }
                       else
                       {
                           // No devices at all turns the no-camera notice on.
                           _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                           {
                               Action = ActionEnum.Event,
                               Message = "Set No Camera Info",
                               Entity = new EventEntity() { EventAction = EventEnum.ShowNoCameraInfo, Value = 1 }
                           });//打開無攝影機資訊
                       }
                   }

                   // Convert.ToBoolean accepts "True" or "False" in any case and gives false for a
                   // null string; other text throws a FormatException.
                   IsEnableGestrueReference = Convert.ToBoolean(ConfigurationHelper.Read("IsEnableGestrueReference"));
               }
           }));
        }

        /// <summary>
        /// The TouchPanel setting holds VID,PID pairs separated by semicolons. For example,
        /// "1A2B,3C4D;" yields "vid_1a2b&amp;pid_3c4d", and the empty trailing entry is skipped.
        /// Every HID path that contains that text is opened and given a read thread.
        /// </summary>
        private void OpenTouchPanel()
        {
            //打開 Touch Panel

            string touchPanelVIDPID = ConfigurationHelper.Read("TouchPanel").ToUpper();
            string[] touchPanelVIDPIDS = touchPanelVIDPID.Split(';');
            foreach (string vidpids in touchPanelVIDPIDS)
            {
                if (!string.IsNullOrWhiteSpace(vidpids))
                {
                    string[] vidpid = vidpids.Split(',');
                    var curVIDPID = string.Concat("vid_", vidpid[0], "&pid_", vidpid[1]).ToLower();
                    var devices = _hidService.GetHidDevices();
                    foreach (var device in devices)
                    {
                        if (device.Contains(curVIDPID))
                        {
                            if (_hidService.OpenHidDevice(device))
                            {
                                _hidService.StartReadThread(device, _receiveHidData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the shared HID service. DeviceStatus handling later calls InitHidDevices and
        /// OpenTouchPanel on the same instance.
        /// </summary>
        private void CloseTouchPanel()
        {
            _hidService.Dispose();
        }

        /// <summary>
        /// The callback handed to StartReadThread. The device path decides which byte of the
        /// report, index 4 or index 3, is read as an ASCII character. A path matching none of the
        /// three patterns leaves the message empty, so the report is dropped.
        /// </summary>
        private void ReceiveHidData(string path, byte[] data)
        {
            string curVIDPID_SH = "vid_1a86&pid_e429";
            string curVIDPID_BY = "vid_2e5a&pid_0d0f";
            string curVIDPID_BOOTH = "vid_2e5a&pid_100f";
            string curMessage = string.Empty;

            if (path.Contains(curVIDPID_SH))
            {
                curMessage = Convert.ToString(Encoding.ASCII.GetChars(data)[4]);
            }
            else if (path.Contains(curVIDPID_BY) || path.Contains(curVIDPID_BOOTH))
            {
                curMessage = Convert.ToString(Encoding.ASCII.GetChars(data)[3]);
            }
            // A character that is neither a member name nor a number, such as a key release, is
            // ignored; a digit converts to that numeric value even if no member has it.
            if (!string.IsNullOrWhiteSpace(curMessage) && Enum.TryParse(curMessage, out ReceiveTypeEnum sendType))
            {
                SendHidData(sendType);
            }
        }

        /// <summary>
        /// Every parsed value is logged and published on the channel as a Ch9323 message, queued
        /// with BeginInvoke and not waited on. Invoke then runs the window toggle synchronously on
        /// the UI thread.
        /// </summary>
        private void SendHidData(ReceiveTypeEnum type)
        {
            LogHelper.LogInfo(string.Format("ReceiveTypeEnum :{0}",type));
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                {
                    Action = ActionEnum.Ch9323,
                    Message = "Set CH9323 Data",
                    Entity = new ReceiveEntity() { ReceiveTypeEnum = type }
                });
            }));

            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                switch (type)
                {
                    // Maximized becomes Minimized and Minimized becomes Maximized; a Normal window
                    // is assigned its own state and stays unchanged.
                    case ReceiveTypeEnum.MinMax:
                        WindowState windowState = Application.Current.MainWindow.WindowState;
                        if (windowState == System.Windows.WindowState.Maximized)
                        {
                            windowState = System.Windows.WindowState.Minimized;
                        }
                        else if (windowState == System.Windows.WindowState.Minimized)
                        {
                            windowState = System.Windows.WindowState.Maximized;
                        }
                        Application.Current.MainWindow.WindowState = windowState;
                        break;
                }
            }));
        }
        #endregion
    }
}
