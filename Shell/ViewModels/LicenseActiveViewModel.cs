/*
 * Drives the software-activation screen by sending an entered code to LicenseHelper, online or
 * offline, and turning the returned code into bindable flags and localized texts for the view.
 * Commands from the view call the private methods. When an online attempt returns code 1, the
 * upper-cased code is kept in cacheCode, the input is cleared and a QR image is built from the
 * reply's Msg. A later offline success then stores that cached code, not the offline entry. The
 * class both publishes and listens on BaseEvent<BaseEntity>: it publishes HasLicense or CloseApp,
 * reloads texts on Language messages and resets part of its state on NoLicense.
 */
using CommonLib;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Event;
using MToolkit.Log;
using MT.Common.Helper;
using MT.Entity.License;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Shell.ViewModels
{
    /// <summary>
    /// 软件序列号激活
    /// </summary>
    public class LicenseActiveViewModel : BindableBase
    {
        /// <summary>
        /// Used to subscribe in the constructor and to publish HasLicense and CloseApp; the same
        /// event also carries the messages this class receives.
        /// </summary>
        private IEventAggregator _event;  /// 事件交互
        private LanguageInstance _languageInstance;  /// 多语言服务
        /// <summary>
        /// Kept for resolving SettingInstance at the moment an activation succeeds.
        /// </summary>
        private IContainerProvider _containerProvider;    //IOC容器

        /// <summary>
        /// Holds the upper-cased online code saved when an online attempt returns code 1. A later
        /// offline success and ReturnMainPage read it, and both clear it, as does a NoLicense
        /// reset.
        /// </summary>
        private string cacheCode = string.Empty;   //缓存激活码
        /// <summary>
        /// Starts true, so the code entry is enabled on first display; its property is declared
        /// further down among the flags.
        /// </summary>
        private bool isEnableLicense = true;   //启用激活码

        public LicenseActiveViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // Must be resolved before LoadLanguage runs at the end of the constructor, because
            // LoadLanguage reads it.
            _languageInstance = containerProvider.Resolve<LanguageInstance>();
            /// 交互方式
            ActiveCodeChangedCommand = new DelegateCommand(ActiveCodeChanged);
            ActivateCommand = new DelegateCommand(Active);
            OffLineActiveCommand = new DelegateCommand(OffLineActive);
            DoneCommand = new DelegateCommand(DoneMethod);
            CloseCommand = new DelegateCommand(CloseMethod);
            CancelCommand = new DelegateCommand(CancelMethod);
            OKCommand = new DelegateCommand(OKMethod);
            CloseErrorDialogCommand = new DelegateCommand(CloseErrorDialog);
            ReturnMainPageCommand = new DelegateCommand(ReturnMainPage);
            // Messages this class publishes itself also come back through ReceiveMsg.
            _event.GetEvent<BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        #region 属性
        private string title;   /// 标题
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        
        private string topTip;  /// 顶部提示
        public string TopTip
        {
            get { return topTip; }
            set { SetProperty(ref topTip, value); }
        }
        
        private string bottomTip;   //底部提示
        public string BottomTip
        {
            get { return bottomTip; }
            set { SetProperty(ref bottomTip, value); }
        }

        private string activate;    //激活
        public string Activate
        {
            get { return activate; }
            set { SetProperty(ref activate, value); }
        }
        
        private string done;    //完成
        public string Done
        {
            get { return done; }
            set { SetProperty(ref done, value); }
        }

        private string dialogTip;   //弹出提示栏
        public string DialogTip
        {
            get { return dialogTip; }
            set { SetProperty(ref dialogTip, value); }
        }

        private string dialogErrorTopTip;   //错误栏顶部提示
        public string DialogErrorTopTip
        {
            get { return dialogErrorTopTip; }
            set { SetProperty(ref dialogErrorTopTip, value); }
        }

        private string dialogErrorBottomTip;   //错误栏底部提示
        public string DialogErrorBottomTip
        {
            get { return dialogErrorBottomTip; }
            set { SetProperty(ref dialogErrorBottomTip, value); }
        }

        private string offLineTopTip;   //离线激活顶部提示
        public string OffLineTopTip
        {
            get { return offLineTopTip; }
            set { SetProperty(ref offLineTopTip, value); }
        }

        private string offLineBottomTip;   //离线激活底部提示
        public string OffLineBottomTip
        {
            get { return offLineBottomTip; }
            set { SetProperty(ref offLineBottomTip, value); }
        }

        private string offLineActivate; //离线激活
        public string OffLineActivate
        {
            get { return offLineActivate; }
            set { SetProperty(ref offLineActivate, value); }
        }

        private string dialogUseError;  //软件过期提示栏
        public string DialogUseError
        {
            get { return dialogUseError; }
            set { SetProperty(ref dialogUseError, value); }
        }

        private string dialogUseErrorBefore;    //软件过期当日提示
        public string DialogUseErrorBefore
        {
            get { return dialogUseErrorBefore; }
            set { SetProperty(ref dialogUseErrorBefore, value); }
        }

        private string dialogUseErrorEnd;   //激活失败提示
        public string DialogUseErrorEnd
        {
            get { return dialogUseErrorEnd; }
            set { SetProperty(ref dialogUseErrorEnd, value); }
        }

        private string errorCodeTip;    //错误码
        public string ErrorCodeTip
        {
            get { return errorCodeTip; }
            set { SetProperty(ref errorCodeTip, value); }
        }

        private string errorCodeDetailTip;  //错误码描述
        public string ErrorCodeDetailTip
        {
            get { return errorCodeDetailTip; }
            set { SetProperty(ref errorCodeDetailTip, value); }
        }

        private string cancel;    //取消
        public string Cancel
        {
            get { return cancel; }
            set { SetProperty(ref cancel, value); }
        }

        private string ok;     //确定
        public string OK
        {
            get { return ok; }
            set { SetProperty(ref ok, value); }
        }

        private string code;    //输入激活码
        /// <summary>
        /// Bound to the input box. Active and OffLineActive do nothing when it is null or
        /// whitespace, and otherwise send it upper-cased, e.g. "ab12-cd" becomes "AB12-CD".
        /// </summary>
        public string Code
        {
            get { return code; }
            set
            {
                SetProperty(ref code, value);
            }
        }

        private BitmapImage qrCode;   //QRCode
        /// <summary>
        /// Built from the Msg of an online reply with code 1, and left in place afterwards.
        /// </summary>
        public BitmapImage QRCode
        {
            get { return qrCode; }
            set { SetProperty(ref qrCode, value); }
        }
        
        private bool isActiveError; //激活报错  
        /// <summary>
        /// Set by an online reply with code 2. It is cleared by success, by a code-1 reply, by any
        /// edit of the code and by a NoLicense reset.
        /// </summary>
        public bool IsActiveError
        {
            get { return isActiveError; }
            set { SetProperty(ref isActiveError, value); }
        }

        private bool isActiveSucess;  //是否激活成功
        public bool IsActiveSucess
        {
            get { return isActiveSucess; }
            set { SetProperty(ref isActiveSucess, value); }
        }

        private bool isExitApp; //是否能退出应用
        /// <summary>
        /// Set true by the 7, 28 and default branches of both activation methods and by
        /// CloseMethod; only CancelMethod sets it back to false.
        /// </summary>
        public bool IsExitApp
        {
            get { return isExitApp; }
            set { SetProperty(ref isExitApp, value); }
        }
        
        private bool isNetError;    //是否网络错误
        /// <summary>
        /// Raised by an online reply with code 1; ReturnMainPage and CloseErrorDialog lower it.
        /// </summary>
        public bool IsNetError
        {
            get { return isNetError; }
            set { SetProperty(ref isNetError, value); }
        }

        public bool IsEnableLicense //是否启用激活码栏
        {
            get { return isEnableLicense; }
            set { SetProperty(ref isEnableLicense, value); }
        }

        private bool isShowUseError;    //是否显示使用栏
        public bool IsShowUseError
        {
            get { return isShowUseError; }
            set { SetProperty(ref isShowUseError, value); }
        }
        
        private bool isActivelimitError;    //激活数量限制
        /// <summary>
        /// True for codes 7 and 28 and false in the default failure branch, which separates those
        /// two codes from other failures.
        /// </summary>
        public bool IsActivelimitError
        {
            get { return isActivelimitError; }
            set { SetProperty(ref isActivelimitError, value); }
        }

        private bool _isShowNetError;   //是否显示错误栏
        public bool IsShowNetError
        {
            get { return _isShowNetError; }
            set { SetProperty(ref _isShowNetError, value); }
        }

        private string _netErrorInfoTip;    //错误信息
        public string NetErrorInfoTip
        {
            get { return _netErrorInfoTip; }
            set { SetProperty(ref _netErrorInfoTip, value); }
        }

        private string _netErrorInfoDetailTip;  //错误明细
        public string NetErrorInfoDetailTip
        {
            get { return _netErrorInfoDetailTip; }
            set { SetProperty(ref _netErrorInfoDetailTip, value); }
        }
        #endregion

        #region Command
        /// <summary>
        /// Each command is a DelegateCommand with no CanExecute delegate, so it is always
        /// executable; only the two activation methods check their input.
        /// </summary>
        public ICommand ActivateCommand { get; set; }   //点击激活trigger
        public ICommand OffLineActiveCommand { get; set; }   //点击离线激活trigger
        public ICommand DoneCommand { get; set; }   //点击完成trigger
        public ICommand CloseCommand { get; set; }  //关闭trigger
        public ICommand ActiveCodeChangedCommand { get; set; }  //激活码输入内容更改
        public ICommand CancelCommand { get; set; } //取消trigger
        public ICommand OKCommand { get; set; } //确定trigger
        public ICommand CloseErrorDialogCommand { get; set; }
        public ICommand ReturnMainPageCommand { get; set; }
        #endregion

        #region 方法

        /// <summary>
        /// 加载语言包
        /// </summary>
        private void LoadLanguage()
        {
            // Reads every static text from the current language, once at construction and again on
            // each Language message. The error-code texts are not among these; they are built when
            // a failure is handled.
            LanguageInstance _languageInstance = this._languageInstance;
            TopTip = _languageInstance.Read("Activation_TopTip");
            BottomTip = _languageInstance.Read("Activation_BottomTip");
            Title = _languageInstance.Read("Activation_Title");
            Activate = _languageInstance.Read("Activation_Acitvate");
            Done = _languageInstance.Read("Activation_Done");
            Cancel = _languageInstance.Read("Common_Cancel");
            OK = _languageInstance.Read("Common_Ok");
            DialogTip = _languageInstance.Read("Activation_DialogTip");
            DialogErrorTopTip = _languageInstance.Read("Activation_DialogErrorTopTip");
            DialogErrorBottomTip = _languageInstance.Read("Activation_DialogErrorBottomTip");
            OffLineTopTip = _languageInstance.Read("Activation_OffLineTopTip");
            OffLineBottomTip = _languageInstance.Read("Activation_OffLineBottomTip");
            OffLineActivate = _languageInstance.Read("Activation_OffLineActivateNow");
            DialogUseError = _languageInstance.Read("Activation_DialogUseErrorTip");
            DialogUseErrorBefore = _languageInstance.Read("Activation_DialogUseErrorBeforeTip");
        }

        /// <summary>
        /// 激活码更改
        /// </summary>
        private void ActiveCodeChanged()
        {
            // Any edit of the code hides the invalid-code error that online code 2 raises.
            IsActiveError = false;
        }

        /// <summary>
        /// 激活
        /// </summary>
        private void Active()
        {
            // Exceptions from the helper or from building the QR image are logged and swallowed.
            // Any flags set before the throw stay set.
            try
            {
                if (!string.IsNullOrWhiteSpace(Code))
                {
                    LicenseModel _licenseEntity = LicenseHelper.SetLicenseByOnLine(Code.ToUpper());
                    // Example: a reply with code 28 takes the same branch as 7, disabling the
                    // entry and raising the limit error. Code 5 falls to default and shows the
                    // error prefix followed by 5.
                    switch (_licenseEntity.code)
                    {
                        case 0:
                            IsActiveSucess = true;
                            IsActiveError = false;
                            TopTip = _languageInstance.Read("Activation_Sucess");
                            // Stores the same upper-cased value that was just sent.
                            _containerProvider.Resolve<SettingInstance>().SetLicencesCode(Code.ToUpper());
                            break;
                        case 1:
                            IsNetError = true;  //网络错误
                            IsActiveError = false;
                            // The code is cached before the box is cleared, so ReturnMainPage can
                            // restore it and an offline success can store it. The empty box then
                            // takes the offline entry that OffLineActive reads from Code.
                            cacheCode = Code.ToUpper();
                            Code = string.Empty;
                            // The reply's Msg becomes the content of the QR image.
                            QRCode = QRCodeHelper.CreateQRCodeByBitmapImage(_licenseEntity.Msg);
                            break;
                        case 2:
                            TopTip = _languageInstance.Read("Activation_LicencesInvalidTip");
                            IsActiveError = true;
                            break;
                        case 7: //Activate Code has Exceed
                        case 28:
                            IsEnableLicense = false;    //激活码不可用
                            IsExitApp = true;
                            IsShowUseError = true;
                            IsShowNetError = false;
                            IsActivelimitError = true;
                            break;
                        default:
                            IsExitApp = true;   //无法退出软件
                            IsShowUseError = true;  //激活失败
                            IsShowNetError = false;
                            IsActivelimitError = false;
                            // Appends the numeric code to the localized prefix, e.g. code 5 gives
                            // the prefix followed by "5".
                            ErrorCodeTip = _languageInstance.Read("Activation_ErrorTip") + _licenseEntity.code;
                            ErrorCodeDetailTip = _languageInstance.Read("Activation_ErrorDetailTip");
                            // Logs both code and Msg, which the 7 and 28 branches do not do.
                            LogHelper.LogInfo(string.Format("Code: {0} \t Msg: {1}", _licenseEntity.code, _licenseEntity.Msg));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 离线激活
        /// </summary>
        private void OffLineActive()
        {
            // Uses the same whitespace check as Active; here the typed value is the offline entry.
            if (!string.IsNullOrWhiteSpace(Code))
            {
                LicenseModel _licenseEntity = LicenseHelper.SetLiceseByOffLine(Code.ToUpper());
                switch (_licenseEntity.code)
                {
                    case 0:
                        IsActiveSucess = true;
                        OffLineTopTip = _languageInstance.Read("Activation_Sucess");
                        // Stores cacheCode, the online code kept from the earlier code-1 reply,
                        // rather than the offline text in Code.
                        _containerProvider.Resolve<SettingInstance>().SetLicencesCode(cacheCode);
                        cacheCode = string.Empty;
                        break;
                    case 7: //Activate Code has Exceed
                    case 28:
                        IsEnableLicense = false;    //激活码不可用
                        IsExitApp = true;
                        IsShowUseError = true;
                        IsActivelimitError = true;
                        break;
                    default:
                        IsExitApp = true;   //无法退出软件
                        IsShowUseError = true;  //激活失败
                        IsActivelimitError = false;  
                        ErrorCodeTip = _languageInstance.Read("Activation_ErrorTip") + _licenseEntity.code;
                        ErrorCodeDetailTip = _languageInstance.Read("Activation_ErrorDetailTip");
                        LogHelper.LogInfo(string.Format("Code: {0} \t Msg: {1}", _licenseEntity.code, _licenseEntity.Msg));
                        break;
                }
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        private void DoneMethod()
        {
            // The save happens before the publish, so HasLicense handlers run after it. This
            // class's own ReceiveEventMsg ignores HasLicense.
            ConfigurationHelper.Save();
            _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
            {
                Action = ActionEnum.Event,
                Message = "Has License",
                Entity = new EventEntity()
                {
                    EventAction = CommonLib.Events.Enums.EventEnum.HasLicense
                }
            });
        }

        /// <summary>
        /// 关闭弹出框,开启使用
        /// </summary>
        private void CloseMethod()
        {
            // Hides both dialogs, disables the entry and keeps IsExitApp true. CancelMethod
            // differs only by re-enabling the entry and setting IsExitApp false.
            IsEnableLicense = false;
            IsShowUseError = false;
            IsShowNetError = false;
            IsExitApp = true;
        }

        /// <summary>
        /// 取消关闭弹出框
        /// </summary>
        private void CancelMethod()
        {
            IsEnableLicense = true;
            IsShowUseError = false;
            IsShowNetError = false;
            IsExitApp = false;
        }

        /// <summary>
        /// 返回激活主界面
        /// </summary>
        private void ReturnMainPage()
        {
            IsNetError = false;
            // Example: after a code-1 reply for "ab12", the box shows "AB12" again and cacheCode
            // becomes empty.
            Code = cacheCode;
            cacheCode = string.Empty;
        }

        /// <summary>
        /// 退出激活界面
        /// </summary>
        private void OKMethod()
        {
            // Only publishes the message; closing is left to subscribers of CloseApp, which
            // ReceiveEventMsg here does not handle.
            _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity()
            {
                Action = ActionEnum.Event,  //执行前台Action
                Message = "Close App",
                Entity = new EventEntity()
                {
                    EventAction = CommonLib.Events.Enums.EventEnum.CloseApp
                }
            });
        }

        /// <summary>
        /// 关闭错误弹出框
        /// </summary>
        private void CloseErrorDialog()
        {
            // Re-enables the entry without touching Code or cacheCode, so the cached online code
            // survives closing this dialog.
            IsNetError = false;
            IsEnableLicense = true;
        }

        /// <summary>
        /// 接受Msg
        /// </summary>
        /// <param name="entity">BaseEntity</param>
        private void ReceiveMsg(BaseEntity entity)
        {
            // Actions other than Language and Event are ignored.
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                case ActionEnum.Event:
                    ReceiveEventMsg(entity.Entity as EventEntity);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 接受事件消息
        /// </summary>
        /// <param name="entity">EventEntity</param>
        private void ReceiveEventMsg(EventEntity entity)
        {
            // Only NoLicense is handled. The reset restores the initial prompt text, but leaves
            // Code, IsNetError, IsExitApp and the error-page flags as they are.
            switch (entity.EventAction)
            {
                case CommonLib.Events.Enums.EventEnum.NoLicense:
                    #region 页面重置
                    cacheCode = string.Empty;
                    IsActiveSucess = false;
                    IsActiveError = false;
                    TopTip = _languageInstance.Read("Activation_TopTip");
                    #endregion
                    break;
            }
        }
        #endregion
    }
}
