/*
 * View model for the general settings page. The constructor resolves the language, video, setting
 * and last-setting services from the container, fills the localized labels, restores the saved
 * settings, builds the camera device table, and then subscribes to the shared BaseEvent. The
 * setters for FileSavePath, FileSaveType, FilePrefixType and PrefixValue each push the new value
 * into SettingInstance and into the object returned by GetLastSetting. Because of that,
 * LoadSettings and Default apply values by assigning these properties rather than their fields.
 * Incoming messages reload the labels on a language change, reset to defaults on DefaultSettings,
 * and rebuild or extend the device table on video changes.
 */
using BoothLeft.Entities;
using Event;
using CmCaptureService.Model;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using MToolkit.Log;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;

namespace BoothLeft.ViewModels
{
    /// <summary>
    /// Binds the general settings view. Label properties hold only display text, while the four
    /// setting properties above also update the shared services.
    /// </summary>
    public class GeneralSettingViewModel : BindableBase
    {
        private LanguageInstance _languageInstance;
        private VideoInstance _videoInstance;
        private SettingInstance _settingInstance;
        private LastSettingInstance _lastSettingInstance;
        /// <summary>
        /// Starting values only. LoadSettings overwrites both fields through their setters during
        /// construction.
        /// </summary>
        private bool fileSaveType = false;
        private bool filePrefixType = true;
        private IEventAggregator _event;

        /// <summary>
        /// The order of steps matters. All services must be resolved before LoadSettings, because
        /// the property setters it triggers write to _settingInstance and _lastSettingInstance. The
        /// subscription comes last, so no message can arrive before the initial state is built.
        /// </summary>
        public GeneralSettingViewModel(IEventAggregator @event, IContainerProvider containerProvider)
        {
            _event = @event;
            //Register language instance
            _languageInstance = containerProvider.Resolve<LanguageInstance>();
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            _settingInstance = containerProvider.Resolve<SettingInstance>();
            _lastSettingInstance = containerProvider.Resolve<LastSettingInstance>();

            //Register commands
            OpenFolderDialogCommand = new DelegateCommand<object>(OpenFolderDialog);
            // The command carries no argument. AutoHideBarAction reads the current
            // AutoHideBarWhenNotUse value, which the view's binding has already updated.
            AutoHideBarCommand = new DelegateCommand(AutoHideBarAction);
            LoadLanguage();
            LoadSettings();
            SetDeviceInfo();
            // Every BaseEvent publication reaches ReceiveMsg, which dispatches on entity.Action.
            _event.GetEvent<BaseEvent<CommonLib.Events.Entities.BaseEntity>>().Subscribe(ReceiveMsg);
        }

        /// <summary>
        /// Announces the auto-hide choice to other subscribers and records it in the last setting.
        /// The AutoHideBarWhenNotUse setter does neither, so this runs only from the command and
        /// from Default.
        /// </summary>
        private void AutoHideBarAction()
        {
            // The flag travels as an int under the "value" key, so true is sent as 1 and false as
            // 0.
            _event.PublishEvent(EventEnum.AutoHideBar, new Dictionary<string, object>
            {
                { "value",AutoHideBarWhenNotUse ? 1 : 0}
            });
            _lastSettingInstance.GetLastSetting().AutoHideBar = AutoHideBarWhenNotUse;
        }
        #region Command

        public ICommand OpenFolderDialogCommand { get; set; }
        public ICommand AutoHideBarCommand { get; set; }
        #endregion
        #region Binding

        /// <summary>
        /// Rows for the device table. The collection instance is kept and refilled in place by
        /// SetDeviceInfo, so the view's binding stays attached to it.
        /// </summary>
        private ObservableCollection<DeviceInfoEntity> deviceInfos = new ObservableCollection<DeviceInfoEntity>();           
        public ObservableCollection<DeviceInfoEntity> DeviceInfos
        {
            get { return deviceInfos; }
            set
            {
                SetProperty(ref deviceInfos, value);
            }
        }

        private string fileSavePath;
        /// <summary>
        /// Each assignment updates the current save path in SettingInstance and stores it as
        /// SavePath in the last setting, even when the value has not changed.
        /// </summary>
        public string FileSavePath
        {
            get { return fileSavePath; }
            set
            {
                SetProperty(ref fileSavePath, value);
                _settingInstance.SetCurrentSavePath(value);
                _lastSettingInstance.GetLastSetting().SavePath= value;
            }
        }

        public bool FileSaveType {
            get { return fileSaveType; }
            set
            {
                SetProperty(ref fileSaveType, value);
                // The flag is inverted relative to its name: true selects SettingSaveTypeEnum.AlwaysAsk
                // and false selects UserSet. LastSetting stores the raw bool, so LoadSettings and
                // Default must pass it back through this setter unchanged.
                _settingInstance.SetSaveType(value ? SettingSaveTypeEnum.AlwaysAsk : SettingSaveTypeEnum.UserSet);
                _lastSettingInstance.GetLastSetting().SaveType = value;
            }
        }

        /// <summary>
        /// True selects the YYYY_MM_DD prefix type and false selects UserSet. The raw bool is
        /// stored as FormatType in the last setting.
        /// </summary>
        public bool FilePrefixType
        {
            get { return filePrefixType; }
            set
            {
                SetProperty(ref filePrefixType, value);
                _settingInstance.SetSavePrefixType(value ? SettingSavePrefixTypeEnum.YYYY_MM_DD : SettingSavePrefixTypeEnum.UserSet);
                _lastSettingInstance.GetLastSetting().FormatType = value;
            }
        }

        private string fileSaveLocation;
        public string FileSaveLocation
        {
            get { return fileSaveLocation; }
            set { SetProperty(ref fileSaveLocation, value); }
        }

        private string fileNameFormat;
        public string FileNameFormat
        {
            get { return fileNameFormat; }
            set { SetProperty(ref fileNameFormat, value); }
        }

        private string alwaysAsk;
        public string AlwaysAsk
        {
            get { return alwaysAsk; }
            set { SetProperty(ref alwaysAsk, value); }
        }

        private string browser;
        public string Browser
        {
            get { return browser; }
            set { SetProperty(ref browser, value); }
        }

        private string datePrefix;
        public string DatePrefix
        {
            get { return datePrefix; }
            set { SetProperty(ref datePrefix, value); }
        }

        private string prefix;
        public string Prefix
        {
            get { return prefix; }
            set { SetProperty(ref prefix, value); }
        }

        private string prefixEx;
        public string PrefixEx
        {
            get { return prefixEx; }
            set { SetProperty(ref prefixEx, value); }
        }

        private string prefixValue;
        /// <summary>
        /// The custom prefix text goes to SettingInstance as the current prefix and is stored as
        /// CustomPrefix. It is passed on as is, with no check on its content.
        /// </summary>
        public string PrefixValue
        {
            get { return prefixValue; }
            set
            {
                SetProperty(ref prefixValue, value);
                _settingInstance.SetCurrentSavePrefix(value);
                _lastSettingInstance.GetLastSetting().CustomPrefix = value;
            }
        }

        private string deviceManager;
        public string DeviceManager
        {
            get { return deviceManager; }
            set { SetProperty(ref deviceManager, value); }
        }

        private string autohideToolBar;
        public string AutohideToolBar
        {
            get { return autohideToolBar; }
            set { SetProperty(ref autohideToolBar, value); }
        }

        private string no;
        public string No
        {
            get { return no; }
            set { SetProperty(ref no, value); }
        }

        private string deviceName;
        public string DeviceNameTxt
        {
            get { return deviceName; }
            set { SetProperty(ref deviceName, value); }
        }

        private string connectType;
        public string ConnectType
        {
            get { return connectType; }
            set { SetProperty(ref connectType, value); }
        }

        private string macAddress;
        public string MacAddress
        {
            get { return macAddress; }
            set { SetProperty(ref macAddress, value); }
        }

        private string status;
        public string Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }

        /// <summary>
        /// A plain bound flag. Changing it alone notifies nothing outside this view model.
        /// </summary>
        private bool autoHideBarWhenNotUse;
        public bool AutoHideBarWhenNotUse
        {
            get { return autoHideBarWhenNotUse; }
            set { SetProperty(ref autoHideBarWhenNotUse, value); }
        }
        #endregion

        #region private
        /// <summary>
        /// Reads every label from the language service by key. It is called again on each Language
        /// message, so the view picks up a new language through property change notifications.
        /// </summary>
        private void LoadLanguage()
        {
            FileSaveLocation = _languageInstance.Read("SettingsPage_General_FilePath");
            FileNameFormat = _languageInstance.Read("SettingsPage_General_FileNameFormat");
            AlwaysAsk = _languageInstance.Read("SettingsPage_General_AlwaysAsk");
            Browser = _languageInstance.Read("SettingsPage_General_Browser");
            DatePrefix = _languageInstance.Read("SettingsPage_General_DateFormat");
            Prefix = _languageInstance.Read("SettingsPage_General_PrefixFormat");
            PrefixEx = _languageInstance.Read("SettingsPage_General_PrefixFormatRestrict");
            DeviceManager = _languageInstance.Read("SettingsPage_General_DeviceManager");
            No = _languageInstance.Read("SettingsPage_General_DateTable_No");
            DeviceNameTxt = _languageInstance.Read("SettingsPage_General_DateTable_DeviceName");
            ConnectType = _languageInstance.Read("SettingsPage_General_DateTable_ConnectType");
            MacAddress = _languageInstance.Read("SettingsPage_General_DateTable_MacAddress");
            Status = _languageInstance.Read("SettingsPage_General_DateTable_Status");
            AutohideToolBar = _languageInstance.Read("Auto_Hide_Toolbar_When_Not_in_Use");

        }

        /// <summary>
        /// Restores the saved state through the property setters. Each value is therefore also
        /// written back to SettingInstance and the last setting.
        /// </summary>
        private void LoadSettings()
        {
            var lst = _lastSettingInstance.GetLastSetting();
            FileSaveType = lst.SaveType;
            FilePrefixType = lst.FormatType;
            // A saved folder that no longer exists is replaced. For example, if SavePath names a
            // deleted folder, the album path from PathHelper is used instead and is stored back as
            // SavePath by the setter.
            FileSavePath = Directory.Exists(lst.SavePath) ? lst.SavePath : PathHelper.GetCurrentAlbumPath();
            PrefixValue = lst.CustomPrefix;
            // Set without calling AutoHideBarAction, so loading publishes no AutoHideBar event.
            AutoHideBarWhenNotUse = lst.AutoHideBar;
        }


            /// <summary>
            /// Open folder dialog to choose the save path
            /// </summary>
        private void OpenFolderDialog(object obj)
        {
            // The dialog opens at the current save path. Only OK changes FileSavePath, and a
            // cancel leaves the path and settings untouched. The using block disposes the dialog
            // either way.
            using(var dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = FileSavePath;
                var result = dialog.ShowDialog();
                if(result == DialogResult.OK)
                {
                    FileSavePath = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Set default setting
        /// </summary>
        private void Default()
        {
            // Applies the default values through the same setters as LoadSettings, so the defaults
            // also become the last setting.
            var lst = _lastSettingInstance.GetDefaultLastSetting();
            FileSaveType = lst.SaveType;
            FilePrefixType = lst.FormatType;
            // Unlike LoadSettings, the default path is taken without checking that the directory
            // exists.
            FileSavePath =lst.SavePath;
            PrefixValue = lst.CustomPrefix;
            AutoHideBarWhenNotUse = lst.AutoHideBar;
            // The default auto-hide value is published explicitly, because assigning the property
            // does not notify other subscribers.
            AutoHideBarAction();
        }

        /// <summary>
        /// Set Device Info
        /// </summary>
        private void SetDeviceInfo()
        {
            LogHelper.LogInfo("SettingView Get Devices list");
            // The table is cleared first, so each call rebuilds it from the current video
            // collection rather than appending to it.
            DeviceInfos.Clear();
            var lst = _videoInstance.GetVideoCollection();
            foreach (CameraDeviceModel deviceInfo in lst)
            {
                // Rows are numbered from one, so DeviceIndex 0 is shown as 1. The MAC address
                // column actually shows the device's IP, or "None" when the IP is null or empty.
                // Every listed device is marked "Connected".
                DeviceInfos.Add(new DeviceInfoEntity()
                {
                    Index = deviceInfo.DeviceIndex + 1,
                    Name = deviceInfo.DeviceName,
                    ConnectType = ConvertCameraType(deviceInfo.CameraType),
                    MacAddress = string.IsNullOrEmpty(deviceInfo.IP) ? "None" : deviceInfo.IP,
                    Status = "Connected"
                });
            }
        }
        /// <summary>
        /// Convert camera type
        /// </summary>
        private string ConvertCameraType(CmCaptureService.Enum.CameraTypeEnum type)
        {
            // Any camera type not matched below falls through to the default and is reported with
            // this text.
            var ret = "Unknow";
            switch (type)
            {
                case CmCaptureService.Enum.CameraTypeEnum.USB:
                    ret = "USB";
                    break;
                // All three network stream types, RTSP, RTMP and HTTP, are shown under the single
                // label "WIFI".
                case CmCaptureService.Enum.CameraTypeEnum.RTSP:
                case CmCaptureService.Enum.CameraTypeEnum.RTMP:
                case CmCaptureService.Enum.CameraTypeEnum.HTTP:
                    ret = "WIFI";
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Receive msg
        /// </summary>
        private void ReceiveMsg(CommonLib.Events.Entities.BaseEntity entity)
        {
            // Dispatches on the action kind. Action values other than Event, Language and Video
            // are ignored.
            switch (entity.Action)
            {
                case ActionEnum.Event:
                    {
                        // The payload is cast with as, so it is expected to be an EventEntity for
                        // Event actions.
                        ReceiveEventMsg(entity.Entity as CommonLib.Events.Entities.EventEntity);
                        break;
                    }
                case ActionEnum.Language:
                    {
                        LoadLanguage();
                        break;
                    }
                case ActionEnum.Video:
                    ReceiveVideoMsg(entity.Entity as CommonLib.Events.Entities.VideoEntity);
                    break;
            }

        }

        /// <summary>
        /// Receive Event Msg
        /// </summary>
        private void ReceiveEventMsg(CommonLib.Events.Entities.EventEntity entity)
        {
            // Only DefaultSettings is handled here, and every other event action is ignored.
            switch (entity.EventAction)
            {
                case EventEnum.DefaultSettings:
                    {
                        Default();
                        break;
                    }
            }
        }

        private void ReceiveVideoMsg(CommonLib.Events.Entities.VideoEntity entity)
        {
            switch (entity.VideoAction)
            {
                // A hot-plug change triggers a full rebuild of the device table from the video
                // service.
                case VideoEnum.HotDeviceChange:
                    SetDeviceInfo();
                    break;
                case VideoEnum.DiscoveredDevice:
                    {
                        // A new device is appended without checking for duplicates. A later
                        // HotDeviceChange rebuild removes any repeats.
                        var device = entity.DeviceModel as CameraDeviceModel;
                        // The row is built the same way as in SetDeviceInfo, with the index
                        // shifted by one, the IP or "None", and the status "Connected".
                        DeviceInfos.Add(new DeviceInfoEntity()
                        {
                            Index = device.DeviceIndex + 1,
                            Name = device.DeviceName,
                            ConnectType = ConvertCameraType(device.CameraType),
                            MacAddress = string.IsNullOrEmpty(device.IP) ? "None" : device.IP,
                            Status = "Connected"
                        });
                    }
                    break;
                // Other video actions leave the device table unchanged.
                default:
                    break;
            }
        }
        #endregion
    }
}
