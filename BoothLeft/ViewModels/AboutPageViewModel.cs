using System.Windows.Input;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System.Windows;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using Prism.Commands;
using CommonLib.Languages;
using System.Windows.Media.Imaging;
using CommonLib.Helpers;
using System;
using Prism.Events;
using Prism.Ioc;
using Services.Instances;
using System.Windows.Controls;
using MT.Entity.License;
using MT.Common.Helper;
using MT.Common.Enum;
using MToolkit.Log;
using CmCaptureService.Model;

namespace BoothLeft.ViewModels
{
    public class AboutPageViewModel : BindableBase
    {
        #region 字段

        /// <summary>
        /// Shared event aggregator, used to subscribe and unsubscribe ReceiveMsg and to publish
        /// CloseApp. Unsubscribe must go through the same event so that the earlier subscription is
        /// matched.
        /// </summary>
        IEventAggregator _event;
        /// <summary>
        /// The services are resolved from this provider each time they are needed: LanguageInstance
        /// in LoadLanguage and SettingInstance in SignOut. Nothing holds them between calls.
        /// </summary>
        IContainerProvider _containerProvider;
        #endregion

        #region 属性

        private string title;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private BitmapImage img;

        public BitmapImage Img
        {
            get { return img; }
            set { SetProperty(ref img, value); }
        }

        private string softWareName;

        public string SoftWareName
        {
            get { return softWareName; }
            set { SetProperty(ref softWareName, value); }
        }


        private string softWareVersion;

        public string SoftWareVersion
        {
            get { return softWareVersion; }
            set { SetProperty(ref softWareVersion, value); }
        }

        private string companyLink;

        public string CompanyLink
        {
            get { return companyLink; }
            set { SetProperty(ref companyLink, value); }
        }

        private string softWareInfo;

        public string SoftWareInfo
        {
            get { return softWareInfo; }
            set { SetProperty(ref softWareInfo, value); }
        }

        /// <summary>
        /// The device properties come in pairs. The plain property (DeviceName) holds the localized
        /// caption set in LoadLanguage, and its Value twin (DeviceNameValue) holds the data set in
        /// ReadDeviceSetting.
        /// </summary>
        private string deviceName;

        public string DeviceName
        {
            get { return deviceName; }
            set { SetProperty(ref deviceName, value); }
        }

        private string deviceNameValue;

        public string DeviceNameValue
        {
            get { return deviceNameValue; }
            set { SetProperty(ref deviceNameValue, value); }
        }

        private string manufacturer;

        public string Manufacturer
        {
            get { return manufacturer; }
            set { SetProperty(ref manufacturer, value); }
        }

        /// <summary>
        /// Filled from the camera's DeviceDimension, not from a manufacturer field, and shows "N/A"
        /// when that is blank.
        /// </summary>
        private string manufacturerValue;

        public string ManufacturerValue
        {
            get { return manufacturerValue; }
            set { SetProperty(ref manufacturerValue, value); }
        }

        private string deviceVidAndPid;

        public string DeviceVidAndPid
        {
            get { return deviceVidAndPid; }
            set { SetProperty(ref deviceVidAndPid, value); }
        }

        private string deviceVidAndPidValue;

        public string DeviceVidAndPidValue
        {
            get { return deviceVidAndPidValue; }
            set { SetProperty(ref deviceVidAndPidValue, value); }
        }

        private string deviceFirmware;

        public string DeviceFirmware
        {
            get { return deviceFirmware; }
            set { SetProperty(ref deviceFirmware, value); }
        }

        private string deviceFirmwareValue;

        public string DeviceFirmwareValue
        {
            get { return deviceFirmwareValue; }
            set { SetProperty(ref deviceFirmwareValue, value); }
        }

        private string deviceSerialNumber;

        public string DeviceSerialNumber
        {
            get { return deviceSerialNumber; }
            set { SetProperty(ref deviceSerialNumber, value); }
        }

        private string deviceSerialNumberValue;

        public string DeviceSerialNumberValue
        {
            get { return deviceSerialNumberValue; }
            set { SetProperty(ref deviceSerialNumberValue, value); }
        }

        private string currentVersion;

        public string CurrentVersion
        {
            get { return currentVersion; }
            set { SetProperty(ref currentVersion, value); }
        }

        private string activationState;

        public string ActivationState
        {
            get { return activationState; }
            set { SetProperty(ref activationState, value); }
        }

        private string activated;

        public string Activated
        {
            get { return activated; }
            set { SetProperty(ref activated, value); }
        }

        private string signOutText;

        public string SignOutText
        {
            get { return signOutText; }
            set { SetProperty(ref signOutText, value); }
        }

        private string signOutDialog;

        public string SignOutDialog
        {
            get { return signOutDialog; }
            set { SetProperty(ref signOutDialog, value); }
        }

        private string signOutDialogTopError;

        public string SignOutDialogTopError
        {
            get { return signOutDialogTopError; }
            set { SetProperty(ref signOutDialogTopError, value); }
        }

        private string signOutDialogBottomError;

        public string SignOutDialogBottomError
        {
            get { return signOutDialogBottomError; }
            set { SetProperty(ref signOutDialogBottomError, value); }
        }

        private string cancelText;

        public string CancelText
        {
            get { return cancelText; }
            set { SetProperty(ref cancelText, value); }
        }

        private string okText;

        public string OKText
        {
            get { return okText; }
            set { SetProperty(ref okText, value); }
        }

        /// <summary>
        /// True while the unbind confirmation is shown. OpenSignOutPage sets it and
        /// CloseSignOutPage clears it; SignOut does not change it.
        /// </summary>
        private bool isShowSignOutPage;

        public bool IsShowSignOutPage
        {
            get { return isShowSignOutPage; }
            set { SetProperty(ref isShowSignOutPage, value); }
        }

        /// <summary>
        /// Set by SignOut whenever the reset result is anything but success, and cleared only by
        /// Return.
        /// </summary>
        private bool isShowNetWorkError;

        public bool IsShowNetWorkError
        {
            get { return isShowNetWorkError; }
            set { SetProperty(ref isShowNetWorkError, value); }
        }

        /// <summary>
        /// False when the Company configuration value is blank, as Load decides once at
        /// construction.
        /// </summary>
        private bool isEnableSignOutPage;

        public bool IsEnableSignOutPage
        {
            get { return isEnableSignOutPage; }
            set { SetProperty(ref isEnableSignOutPage, value); }
        }
        #endregion

        #region Command

        /// <summary>
        /// 鼠标按下移动
        /// </summary>
        public ICommand DragCommand { get; set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// 升级软件
        /// </summary>
        public ICommand UpdateSoftwareCommand { get; set; }

        /// <summary>
        /// 解除绑定设备
        /// </summary>
        public ICommand OpenSignOutPageCommand { get; set; }

        /// <summary>
        /// 关闭提示
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// 弹出窗口确认
        /// </summary>
        public ICommand SignOutCommand { get; set; }

        /// <summary>
        /// 网络报错返回
        /// </summary>
        public ICommand ReturnCommand { get; set; }

        #endregion

        public AboutPageViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // Configuration and captions are loaded before the subscription, so every property
            // holds a value before any event can arrive.
            Load();
            LoadLanguage();

            // Each instance adds its own subscription, and ReceiveMsg keeps running after
            // construction until one of the unsubscribe paths runs.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            CloseCommand = new DelegateCommand<Window>(Close);
            DragCommand = new DelegateCommand<Window>(Drag);
            OpenSignOutPageCommand = new DelegateCommand(OpenSignOutPage);
            CancelCommand = new DelegateCommand(CloseSignOutPage);
            SignOutCommand = new DelegateCommand<Window>(SignOut);
            ReturnCommand = new DelegateCommand(Return);
        }

        private void Load()
        {
            string company = ConfigurationHelper.Read("Company");
            // Starts out enabled and is disabled only when Company is null, empty or whitespace,
            // so "" or "  " both turn unbinding off.
            IsEnableSignOutPage = true;
            if (string.IsNullOrWhiteSpace(company))
            {
                IsEnableSignOutPage = false;
            }
            string icon = ConfigurationHelper.Read("SoftWareIcon");
            string version = ConfigurationHelper.Read("SoftWareVersion");
            string name = ConfigurationHelper.Read("SoftWareName");
            string info = ConfigurationHelper.Read("CopyInfo");
            string link = ConfigurationHelper.Read("CompanyLink");
            // The BeginInit and EndInit pair applies UriSource and CacheOption together. OnLoad
            // reads the image fully at EndInit, and Freeze makes the bitmap read-only so other
            // threads can use it.
            Img = new BitmapImage();
            Img.BeginInit();
            // The icon path from configuration is taken as relative to the application, not as an
            // absolute URI.
            Img.UriSource = new Uri(icon, UriKind.Relative);
            Img.CacheOption = BitmapCacheOption.OnLoad;
            Img.EndInit();
            Img.Freeze();

            SoftWareVersion = version;
            SoftWareName = name;
            SoftWareInfo = info;

            CompanyLink = link;
        }

        /// <summary>
        /// 鼠标按下移动
        /// </summary>
        /// <param name="window"></param>
        private void Drag(Window window)
        {
            // WPF's DragMove works only while the left mouse button is down and throws otherwise,
            // so this command must come from a left-button press.
            window.DragMove();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private void Close(Window window)
        {
            // Unsubscribing before the window closes stops this view model from reacting to
            // language or device events once the window is gone.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Unsubscribe(ReceiveMsg);
            window.Close();
        }



        /// <summary>
        /// 接收消息
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveMsg(BaseEntity entity)
        {
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                case ActionEnum.Video:
                    ReceiveVideoMsg(entity.Entity as VideoEntity);
                    break;
                case ActionEnum.SetCH9323Data:
                    // A direct cast, so for this action Entity must be a ReceiveEntity.
                    ReceiveEntity receiveEntity = (ReceiveEntity)entity.Entity;
                    if (receiveEntity.ReceiveTypeEnum == CommonLib.Enums.ReceiveTypeEnum.Video)
                    {
                        // After a Video receive type, this instance gets no more language or
                        // device updates, even though its window may still be open.
                        _event.GetEvent<Event.BaseEvent<BaseEntity>>().Unsubscribe(ReceiveMsg);
                    }
                    break;
                default:
                    break;
            }
        }

        private void ReceiveVideoMsg(VideoEntity entity)
        {
            switch (entity.VideoAction)
            {
                case VideoEnum.GetDeviceSetting:
                    // The "as" cast gives null for any model that is not a CameraDeviceModel, and
                    // ReadDeviceSetting then shows "N/A" in every field.
                    ReadDeviceSetting(entity.DeviceModel as CameraDeviceModel);
                    break;
                default:
                    break;
            }
        }

        private void ReadDeviceSetting(CameraDeviceModel camera)
        {
            if(camera!=null)
            {
                DeviceNameValue = camera.DeviceName;
                // Blank or whitespace values become "N/A", so a DeviceDimension of " " shows as
                // "N/A" while "ABC" shows as is.
                ManufacturerValue = string.IsNullOrWhiteSpace(camera.DeviceDimension) ? "N/A" : camera.DeviceDimension;
                // VID and PID are joined with a slash and no blank check. For example, VID "1234"
                // and PID "5678" give "1234/5678", and two empty values give "/".
                DeviceVidAndPidValue = camera.DeviceVID +"/"+ camera.DevicePID;
                DeviceFirmwareValue = string.IsNullOrWhiteSpace(camera.DeviceFW) ? "N/A" : camera.DeviceFW;
                DeviceSerialNumberValue = string.IsNullOrWhiteSpace(camera.DeviceSN) ? "N/A" : camera.DeviceSN;
            }
            else
            {
                // With no camera, every value field falls back to the same "N/A" text.
                DeviceNameValue =  "N/A";
                ManufacturerValue = "N/A";
                DeviceVidAndPidValue = "N/A";
                DeviceFirmwareValue = "N/A";
                DeviceSerialNumberValue = "N/A";
            }
        }

        /// <summary>
        /// 打开解除绑定界面
        /// </summary>
        private void OpenSignOutPage()
        {
            IsShowSignOutPage = true;
        }

        /// <summary>
        /// 关闭确认弹窗
        /// </summary>
        private void CloseSignOutPage()
        {
            IsShowSignOutPage = false;
        }

        /// <summary>
        /// 解除绑定设备
        /// </summary>
        private void SignOut(Window win)
        {
            var settingInstance = _containerProvider.Resolve<SettingInstance>();
          
            // Asks the licence helper to reset the licence identified by the stored code. The
            // numeric code in the response decides what happens next.
            var licenseResp = LicenseHelper.ResetLicense(settingInstance.GetLicencesCode());

            switch (licenseResp.code)
            {
                // Only a reset-success code ends the session. CloseApp is published first, then
                // Close unsubscribes ReceiveMsg and closes this window.
                case (int)LicenseCodeEnum.ResetLicenseSuccess:
                    //关闭程序
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.CloseApp);
                    Close(win);
                    break;
               
                default:
                    // Any other code, failures included, shows the network error panel and logs
                    // the code and message. The confirmation state is left as it was.
                    IsShowNetWorkError = true;
                    LogHelper.LogInfo($"Code: {licenseResp.code} \t Msg: {licenseResp.Msg}");
                    break;
            }
        }

        /// <summary>
        /// 返回解除绑定界面
        /// </summary>
        private void Return()
        {
            // Hides only the error panel, so the confirmation stays as SignOut left it.
            IsShowNetWorkError = false;
        }


        /// <summary>
        /// Re-reads every caption from the current language. It runs at construction and on each
        /// Language action, so a language switch relabels the window. The data fields are not
        /// reloaded, so an "N/A" value stays as written.
        /// </summary>
        private void LoadLanguage()
        {
            var language = _containerProvider.Resolve<LanguageInstance>();
            Title = language.Read("AboutPage_Title");
            CurrentVersion = language.Read("AboutPage_CurrentVerion");
            ActivationState = language.Read("AboutPage_ActivationState");
            Activated = language.Read("AboutPage_Activated");
            DeviceName = language.Read("AboutPage_DeviceName");
            Manufacturer = language.Read("AboutPage_Manufacturer");
            DeviceVidAndPid = language.Read("AboutPage_VIDAndPID");
            DeviceFirmware = language.Read("AboutPage_FirmwareVersion");
            DeviceSerialNumber = language.Read("AboutPage_SerialNumber");
            SignOutText = language.Read("AboutPage_SignOut");
            SignOutDialog = language.Read("AboutPage_DialogUnbind");
            SignOutDialogTopError = language.Read("AboutPage_DialogUnbindTopError");
            SignOutDialogBottomError = language.Read("AboutPage_DialogUnbindBottomError");
            OKText = language.Read("Common_Ok");
            CancelText = language.Read("Common_Cancel");
        }
    }
}
