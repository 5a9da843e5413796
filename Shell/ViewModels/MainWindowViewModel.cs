/*
 * Main window view model that drives startup, licensing, camera selection, toolbar auto-hide, HID
 * touch-panel input and self-update. The constructor resolves services, applies the saved
 * language, prepares HID and EU key input and builds a ten-second auto-hide timer; Loaded then
 * fills the window regions and runs the licence checks. Messages arriving on the shared BaseEvent
 * are routed by ReceiveMsg into ReceiveEventMsg or ReceiveVideoMsg, which change view state, pick
 * and open a camera through SetMainVideoModel, or reopen touch panels after a device change.
 * Touch-panel bytes and EU key events both end in SendHidData, which republishes the command and
 * can toggle the window between maximized and minimized. Once device discovery finishes, Update
 * runs on a worker thread, compares versions and launches an external updater while keeping its
 * window on top.
 */
using CmCaptureService.Enum;
using CmCaptureService.Model;
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using HIDToolkit;
using MToolkit.Log;
using MT.Common.Helper;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Services;
using Services.Entity;
using Services.Instances;
using Shell.Views;
using Shell.Views.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Application = System.Windows.Application;
using UserControl = System.Windows.Controls.UserControl;

namespace Shell.ViewModels
{
    /// <summary>
    /// Reaches the rest of the program only through the event aggregator, region manager, dialog
    /// service and container-resolved singletons; Close is the one place that releases the HID and
    /// EU resources.
    /// </summary>
    public class MainWindowViewModel : BindableBase
    {
        private IContainerProvider _containerProvider;
        private IRegionManager _regionManager;
        private IEventAggregator _event;
        private VideoInstance _videoInstance;
        /// <summary>
        /// Starts unsignalled; Loaded signals it once a licence code has been stored, on each path
        /// except the one that shows the activation prompt.
        /// </summary>
        private AutoResetEvent _autoResetEvent = new AutoResetEvent(false);
        private IDialogService _dialogService;
        /// <summary>
        /// Ten-second countdown that ResetTimer restarts; OnTimerTick is attached only while
        /// auto-hide is on, so with no handler attached the timer ticks to no effect.
        /// </summary>
        private readonly DispatcherTimer _timer;
        /// <summary>
        /// Static, like _lastCallTime, so the repeat filter in ReceiveHidData is shared by every
        /// instance of this class.
        /// </summary>
        private static CommonLib.Enums.ReceiveTypeEnum _lastType;
        public ICommand LoadedCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand ShowToolbarsCommand { get; set; }
        private bool _isToolbarVisible = true;
        private bool _isAutoHideEnabled = true;
        /// <summary>
        /// Holds the last device-picker window opened by SetMainVideoModel; HotDeviceChange does
        /// nothing while that window is active.
        /// </summary>
        private DeviceList deviceList = null;

        private IHidService _hidService;
        private EUService _euService;
        /// <summary>
        /// One delegate for ReceiveHidData, created once in the constructor and handed to every
        /// read thread that OpenTouchPanel starts.
        /// </summary>
        private Action<string, byte[]> _receiveHidData;

        /// <summary>
        /// Set only in the constructor, to half the primary screen height.
        /// </summary>
        private int bottomControlHeight;
        public int BottomControlHeight
        {
            get { return bottomControlHeight; }
            set { SetProperty(ref bottomControlHeight, value); }
        }
        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Which content view is in front; ReceiveEventMsg updates it and ReceiveVideoMsg reads it
        /// to close that view before acting on any video message.
        /// </summary>
        private CurrentAppTypeEnum currentType = CurrentAppTypeEnum.MainView;

        public bool IsToolbarVisible
        {
            get => _isToolbarVisible;
            set => SetProperty(ref _isToolbarVisible, value);
        }
        public bool IsAutoHideEnabled
        {
            get => _isAutoHideEnabled;
            set => SetProperty(ref _isAutoHideEnabled, value);
        }

        /// <summary>
        /// LeftGridColumn and RightGridColumn hold 0 or 2 and are swapped together with the
        /// alignments by ReverseSideMenu; the animation code reads LeftGridColumn to tell whether
        /// the side bars are reversed.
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
        /// True while the activation prompt should show; Loaded sets it when both licence checks
        /// fail, and HasLicense or NoLicense events change it; hot-plug events are ignored while it
        /// is true.
        /// </summary>
        private bool isShowActivation = false;
        public bool IsShowActivation
        {
            get { return isShowActivation; }
            set { SetProperty(ref isShowActivation, value); }
        }

        /// <summary>
        /// Stays false until SetMainVideoModel reads the IsEnableGestrueReference setting; the
        /// DisableGestrueReferencePage event turns it off again.
        /// </summary>
        private bool isEnableGestrueReference = false;
        public bool IsEnableGestrueReference
        {
            get { return isEnableGestrueReference; }
            set { SetProperty(ref isEnableGestrueReference, value); }
        }
        /// <summary>
        /// Everything here runs once, before Loaded; the services it sets up are released by Close.
        /// </summary>
        public MainWindowViewModel(IRegionManager regionManager, IContainerProvider containerProvider, IEventAggregator @event, IDialogService dialogService)
        {
            this._containerProvider = containerProvider;
            _regionManager = regionManager;
            _event = @event;
            _dialogService = dialogService;
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            LoadedCommand = new DelegateCommand(Loaded);
            CloseCommand = new DelegateCommand(Close);
            ShowToolbarsCommand = new DelegateCommand(ShowToolbars);
            Title = ConfigurationHelper.Read("SoftWareName");
            // ThreadOption.UIThread makes ReceiveMsg, and every handler it calls, run on the
            // dispatcher thread.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg, ThreadOption.UIThread);

            SetMenuDropAlignment();

            var lastSettingInstance = containerProvider.Resolve<LastSettingInstance>();
            var languageInstance = _containerProvider.Resolve<LanguageInstance>();
            // The saved language is applied before Loaded navigates any region, so the first views
            // load in that language.
            languageInstance.ChangeCurrentLanguage(lastSettingInstance.GetLastSetting().Language);

            _hidService = containerProvider.Resolve<IHidService>();
            // Prepares the HID service; no touch panel is opened until OpenTouchPanel runs after a
            // camera is chosen or hot-plugged.
            _hidService.InitHidDevices();
            _receiveHidData = ReceiveHidData;

            this._euService = new EUService();
            this._euService.OnKeyEvent += new EUService.EuKeyEvent(ReceiveEUData);
            // Only EU key events with state 1 lead anywhere, through ReceiveEUData to SendHidData.
            this._euService.RegisterEvent();

            SetBottomControlHeight();

            // Whether the tick handler is attached depends on the saved AutoHideBar flag; the
            // AutoHideBar event can attach or detach it later.
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
            if (lastSettingInstance.GetLastSetting().AutoHideBar)
            {
                _timer.Tick += OnTimerTick;
            }
            else
            {
                _timer.Tick -= OnTimerTick;
            }
        }

        /// <summary>
        /// Bound to the window's loaded command: fills the four regions, starts the auto-hide
        /// countdown, then decides the licence state.
        /// </summary>
        private void Loaded()
        {
            this._regionManager.RequestNavigate("ContentRegion", "MainVideo");
            this._regionManager.RequestNavigate("CenterBarRegion", "BoothCenterMenu");
            this._regionManager.RequestNavigate("RightBarRegion", "BoothRightMenu");
            this._regionManager.RequestNavigate("LeftBarRegion", "BoothLeftMenu");

            ResetTimer();

            string company = ConfigurationHelper.Read("Company");
            // With no Company setting, the licence checks are skipped and a fixed code is stored;
            // SetMainVideoModel acts only when the stored code is not blank.
            if (string.IsNullOrWhiteSpace(company))
            {
                var settingInstance = _containerProvider.Resolve<SettingInstance>();
                settingInstance.SetLicencesCode("xxxx-xxxx-xxxx-xxxx");
                _autoResetEvent.Set();
            }
            else
            {
                // The local licence check is tried first and the network check only when it
                // returns a nonzero code; a zero code from either stores its Msg as the licence
                // code.
                var res = LicenseHelper.CheckLocalLicense();
                switch (res.code)
                {
                    case 0:
                        var set = _containerProvider.Resolve<SettingInstance>();
                        set.SetLicencesCode(res.Msg);
                        _autoResetEvent.Set();
                        break;
                    default:
                        var res2 = LicenseHelper.CheckNetworkLicense();
                        switch (res2.code)
                        {
                            case 0:
                                var set2 = _containerProvider.Resolve<SettingInstance>();
                                set2.SetLicencesCode(res2.Msg);
                                _autoResetEvent.Set();
                                break;
                            default:
                                // Both checks failed, so the activation prompt is shown and no
                                // licence code is stored here.
                                IsShowActivation = true;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 设置底部控件高度
        /// </summary>
        private void SetBottomControlHeight()
        {
            // The screen height is truncated to int before halving, so a height of 1080 gives 540
            // and 1081 gives 540 as well.
            int value = (int)SystemParameters.PrimaryScreenHeight;
            BottomControlHeight = value / 2;
        }

        /// <summary>
        /// 查找Popup
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public List<Popup> FindPopups(DependencyObject parent)
        {
            List<Popup> popups = new List<Popup>();

            // Depth-first walk of the visual tree: each child is checked, then its own children,
            // so a parent popup is listed before any popup below it.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is Popup popup)
                {
                    popups.Add(popup);
                }
                popups.AddRange(FindPopups(child));
            }

            return popups;
        }
        /// <summary>
        /// 隐藏所有Popup
        /// </summary>
        private void HiddenAllPopups() 
        {
            // Starts from the main window, so only popups inside its visual tree are closed.
            List<Popup> popups = FindPopups(Application.Current.MainWindow);
            foreach (Popup popup in popups)
            {
                popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Runs each time the ten-second countdown expires without a ResetTimer call; after the
        /// bars are hidden, further ticks only close popups because IsToolbarVisible stays false.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            HiddenAllPopups();
            // Hides only when auto-hide is on and the bars are showing, so the hide animation
            // plays once per hide.
            if (IsAutoHideEnabled && IsToolbarVisible)
            {
                IsToolbarVisible = false;
                // DispatcherTimer ticks on the dispatcher thread, so this Invoke runs the block at
                // once on that same thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UserControl leftUserControl = _regionManager.Regions["LeftBarRegion"].Views.FirstOrDefault() as UserControl;
                    UserControl rightUserControl = _regionManager.Regions["RightBarRegion"].Views.FirstOrDefault() as UserControl;
                    Storyboard leftStoryboard = Application.Current.MainWindow.Resources["HideLeftBarAnimation"] as Storyboard;
                    Storyboard rightStoryboard = Application.Current.MainWindow.Resources["HideRightBarAnimation"] as Storyboard;
                    Storyboard centerBarStoryboard = Application.Current.MainWindow.Resources["HideCenterBarAnimation"] as Storyboard;

                    // Each bar gets a new TranslateTransform before the hide animations run;
                    // ShowToolbars does not replace it, so the show storyboards animate the
                    // transform created here.
                    leftUserControl.RenderTransform = new TranslateTransform();
                    rightUserControl.RenderTransform = new TranslateTransform();
                    // Column 0 means the normal layout. When ReverseSideMenu has swapped the
                    // sides, the left-region view sits on the right, so it gets the right-side
                    // storyboard and the right-region view gets the left one. Only the first child
                    // animation of each storyboard is retargeted.
                    if (LeftGridColumn == 0)
                    {
                        if (leftStoryboard != null && leftUserControl != null)
                        {
                            Storyboard.SetTarget(leftStoryboard.Children[0], leftUserControl);
                        }
                        if (rightStoryboard != null && rightUserControl != null)
                        {
                            Storyboard.SetTarget(rightStoryboard.Children[0], rightUserControl);
                        }
                    }
                    else
                    {
                        if (rightStoryboard != null && leftUserControl != null)
                        {
                            Storyboard.SetTarget(rightStoryboard.Children[0], leftUserControl);
                        }
                        if (leftStoryboard != null && rightUserControl != null)
                        {
                            Storyboard.SetTarget(leftStoryboard.Children[0], rightUserControl);
                        }
                    }

                    leftStoryboard?.Begin();
                    rightStoryboard?.Begin();
                    centerBarStoryboard?.Begin();
                    // Value 0 tells HideBar subscribers that the bars are now hidden; ShowToolbars
                    // sends 1.
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.HideBar, new Dictionary<string, object>
                    {
                        { nameof(VideoAssistantMenuEvent.value), 0 }
                    });
                });
            }
        }

        /// <summary>
        /// Stop then Start restarts the full ten seconds from now, whatever time was left.
        /// </summary>
        public void ResetTimer()
        {
            _timer.Stop();
            _timer.Start();
        }

        /// <summary>
        /// Also called when auto-hide is turned off. The timer is restarted even when the bars are
        /// already visible, so each use of this command delays the next hide.
        /// </summary>
        public void ShowToolbars()
        {
            if (!IsToolbarVisible)
            {
                IsToolbarVisible = true;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UserControl leftUserControl = _regionManager.Regions["LeftBarRegion"].Views.FirstOrDefault() as UserControl;
                    UserControl rightUserControl = _regionManager.Regions["RightBarRegion"].Views.FirstOrDefault() as UserControl;
                    Storyboard leftStoryboard = Application.Current.MainWindow.Resources["ShowLeftBarAnimation"] as Storyboard;
                    Storyboard rightStoryboard = Application.Current.MainWindow.Resources["ShowRightBarAnimation"] as Storyboard;
                    Storyboard centerBarStoryboard = Application.Current.MainWindow.Resources["ShowCenterBarAnimation"] as Storyboard;
                    // Same side swap as in OnTimerTick, so the show animation moves each bar along
                    // the side it actually sits on.
                    if (LeftGridColumn == 0)
                    {
                        if (leftStoryboard != null && leftUserControl != null)
                        {
                            Storyboard.SetTarget(leftStoryboard.Children[0], leftUserControl);
                        }
                        if (rightStoryboard != null && rightUserControl != null)
                        {
                            Storyboard.SetTarget(rightStoryboard.Children[0], rightUserControl);
                        }
                    }
                    else
                    {
                        if (rightStoryboard != null && leftUserControl != null)
                        {
                            Storyboard.SetTarget(rightStoryboard.Children[0], leftUserControl);
                        }
                        if (leftStoryboard != null && rightUserControl != null)
                        {
                            Storyboard.SetTarget(leftStoryboard.Children[0], rightUserControl);
                        }
                    }

                    leftStoryboard?.Begin();
                    rightStoryboard?.Begin();
                    centerBarStoryboard?.Begin();
                    // Value 1 tells HideBar subscribers that the bars are visible again.
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.HideBar, new Dictionary<string, object> {
                        { nameof(VideoAssistantMenuEvent.value), 1 }
                    });
                });
            }
            ResetTimer();
        }

        private void SetMenuDropAlignment()
        {
            // 某些计算机将 SystemParameters.MenuDropAlignment 设置为 true，如果将此 
            // 属性设置为 true，则会导致菜单项之间产生空隙。因此，
            // 在运行时将此属性设置为 false。
            if (SystemParameters.MenuDropAlignment)
            {
                Type t = typeof(SystemParameters);
                // Reflection on a private static field of SystemParameters; if the field is not
                // found, the setting is left unchanged.
                FieldInfo field = t.GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                if (field != null)
                {
                    field.SetValue(null, false);
                }
            }
        }

        /// <summary>
        /// Releases the HID devices and the EU key hook before shutting down the application.
        /// </summary>
        private void Close()
        {
            CloseTouchPanel();
            // Removing a newly built delegate works because delegate equality compares the target
            // and method, so it matches the one added in the constructor.
            _euService.OnKeyEvent -= new EUService.EuKeyEvent(ReceiveEUData);
            _euService.FreeRegisterEvent();
            Application.Current.Shutdown();
        }

        private void Minimize()
        {
            // Goes through the dispatcher so that it also works when called off the UI thread.
            Application.Current.Dispatcher.Invoke(() => Application.Current.MainWindow.WindowState = WindowState.Minimized);
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            // Actions other than Video and Event are ignored here; the entity is cast with as, so
            // a payload of another type reaches the handler as null.
            switch (entity.Action)
            {
                case ActionEnum.Video:
                    ReceiveVideoMsg(entity.Entity as VideoEntity);
                    break;
                case ActionEnum.Event:
                    ReceiveEventMsg(entity.Entity as EventEntity);
                    break;
            }
        }

        private void ReceiveEventMsg(EventEntity entity)
        {
            switch (entity.EventAction)
            {
                case EventEnum.MinimizeApp:
                    Minimize();
                    break;
                case EventEnum.CloseApp:
                    Close();
                    break;
                case EventEnum.AutoHideBar:
                    // Value 1 attaches the tick handler; any other value detaches it and shows the
                    // bars. Each event with value 1 adds the handler again, and removal takes off
                    // one copy at a time.
                    int value = entity.Value;
                    if (value == 1)
                    {
                        _timer.Tick += OnTimerTick;
                    }
                    else
                    {
                        _timer.Tick -= OnTimerTick;
                        ShowToolbars();
                    }
                    break;
                case EventEnum.ReverseSideMenu:
                    // Flips between the two layouts: left bar at column 0 aligned left with the
                    // right bar at column 2, or the mirror image. The animation code reads this to
                    // swap storyboards.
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
                case EventEnum.OpenImageViewControl:
                    currentType = CurrentAppTypeEnum.ImageApp;
                    break;
                case EventEnum.ChoseFile:
                    // Only a selected file switches the state to single view; a deselection leaves
                    // currentType unchanged.
                    if ((entity.EventModel as FileEntity).IsSelected)
                    {
                        currentType = CurrentAppTypeEnum.SingleShowView;
                    }
                    break;
                case EventEnum.CloseFile:
                case EventEnum.CloseImageEvent:
                    currentType = CurrentAppTypeEnum.MainView;
                    break;
                case EventEnum.HasLicense:
                    IsShowActivation = false;
                    // With the licence in place, camera selection runs as it does after device
                    // discovery.
                    SetMainVideoModel();
                    break;
                case EventEnum.NoLicense:
                    // Shows the no-camera hint together with the activation prompt.
                    PublishCameraInfo(1);
                    IsShowActivation = true;
                    break;
                case EventEnum.DisableGestrueReferencePage:
                    IsEnableGestrueReference = false;
                    break;
                case EventEnum.HideCameraFindEvent:
                    // Listed with no action; SetMainVideoModel and HotDeviceChange publish this
                    // event for other subscribers.
                    break;
                case EventEnum.SaveLanguageEvent:
                    // Closes any open popups after a language save.
                    HiddenAllPopups();
                    break;
            }
        }

        private void ReceiveVideoMsg(VideoEntity entity)
        {
            // Any video message first closes the file or image view in front; ReceiveEventMsg
            // resets currentType to MainView when the CloseFile or CloseImageEvent message comes
            // back.
            switch (currentType)
            {
                case CurrentAppTypeEnum.SingleShowView:
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.CloseFile);
                    break;
                case CurrentAppTypeEnum.ImageApp:
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.CloseImageEvent);
                    break;
            }
            switch (entity.VideoAction)
            {
                case VideoEnum.HotDeviceChange:
                    CameraDeviceModel model = entity.DeviceModel as CameraDeviceModel;
                    // Hot-plug handling is skipped while the activation prompt shows or while the
                    // device picker window is active, so neither is disturbed.
                    if (!IsShowActivation && (this.deviceList == null || !deviceList.IsActive))
                    {
                        // The HID devices are released before the camera change and reopened at
                        // the end, so the touch panels are picked up again after the device set
                        // changes.
                        CloseTouchPanel();
                        if (model == null)
                        {
                            // A null device model means no camera is given, so the no-camera hint
                            // is shown.
                            PublishCameraInfo(1);
                        }
                        else
                        {
                            // The change is applied only when some USB camera is present in the
                            // collection; otherwise nothing is published for this model.
                            if (_videoInstance.GetVideoCollection().Any(x => x.CameraType == CameraTypeEnum.USB))
                            {
                                EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.HideCameraFindEvent, new Dictionary<string, object>
                                {
                                    { "eventmodel", model }
                                });
                                EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.ChangeVideo, model);
                                PublishCameraInfo(0);
                            }
                        }
                        _hidService.InitHidDevices();
                        OpenTouchPanel();
                    }
                    break;
                case VideoEnum.DiscoveredDeviceOver:
                    // Discovery has ended, so a camera is chosen; the update check runs on the
                    // thread pool so its web request and process wait do not block the dispatcher.
                    SetMainVideoModel();
                    Task.Run(() => Update());
                    break;
            }
        }

        /// <summary>
        /// 更新程序
        /// </summary>
        public void Update()
        {
            // Every failure inside the try, from the web request to starting the updater, is
            // caught and logged, and no update takes place.
            try
            {
                var scope = ConfigurationHelper.Read("Scope");
                // Empty jid and token arguments mean Get adds neither header.
                UpdateInfo update = Get<UpdateInfo>($"http://updates.example/restapi/checkNew?app=NorviZo&ver=V2.1.3=&scope={scope}", "", "", "application/json");
                var uptUrl = update.urlLocal;
                // Only an absolute http or https address is passed on to the updater; anything
                // else is logged and ignored.
                if (!Uri.TryCreate(uptUrl, UriKind.Absolute, out Uri uptUri) ||
                    (uptUri.Scheme != Uri.UriSchemeHttp && uptUri.Scheme != Uri.UriSchemeHttps))
                {
                    LogHelper.LogInfo("检测更新错误: " + uptUrl);
                    return;
                }
                // The version is cut from the address itself. For an address containing V2.10.5
                // the match gives 2.10.5, which beats a configured V2.1.3, read as 2.1.3. With no
                // match the empty string makes the Version constructor throw, and the catch below
                // logs it.
                Version latestVersion = new Version(Regex.Match(uptUrl.ToUpper(), @"V([1-9][0-9]{0,1}).(\d{1,2}).(\d{1,3})").Value.ToLower().Replace("v", ""));
                Version currentVersion = new Version(ConfigurationHelper.Read("SoftWareVersion").ToLower().Replace("v", ""));

                // Equal or newer installed versions end the check silently.
                if (currentVersion >= latestVersion)
                {
                    return;
                }

                var setting = _containerProvider.Resolve<LastSettingInstance>();
                var language = setting.GetLastSetting().Language;
                // zh-cn, zh-tw or an unset language select the cn_zh updater language; any other
                // value selects en_us.
                language = language == "zh-cn" || language == "zh-tw" || language == null ? "cn_zh" : "en_us";

                Process process = new Process();
                var localPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MUpdate.exe");
                process.StartInfo = new ProcessStartInfo()
                {
                    FileName = localPath,
                    Arguments = $"{QuoteArgument(language)} {QuoteArgument(uptUrl)} {QuoteArgument(ConfigurationHelper.Read("SoftWareVersion"))} {QuoteArgument(scope)} {QuoteArgument(localPath)}",
                    UseShellExecute = true
                };
                process.Start();
                // Waits until the updater can take input, so its main window handle is ready for
                // the first SetWindowPos call.
                process.WaitForInputIdle();
                User32Helper.SetWindowPos(process.MainWindowHandle, (IntPtr)(-1), 0, 0, 0, 0, 67);

                //置顶
                System.Threading.Tasks.Task.Run(() =>
                {
                    // Repeats while the updater runs. When the main window is maximized it sends
                    // -1 and sleeps a second; otherwise it sends -2 with no pause. The window
                    // state is read through the dispatcher because this runs on a worker thread.
                    while (!process.HasExited)
                    {
                        try
                        {
                            var isMaximized = Application.Current.Dispatcher.Invoke(() =>
                            {
                                return Application.Current.MainWindow.WindowState == WindowState.Maximized;
                            });

                            if (isMaximized)
                            {
                                User32Helper.SetWindowPos(process.MainWindowHandle, new IntPtr(-1), 0, 0, 0, 0, 67);
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                User32Helper.SetWindowPos(process.MainWindowHandle, new IntPtr(-2), 0, 0, 0, 0, 67);
                            }
                        }
                        catch
                        {
                            // Any failure, such as a dispatcher that has stopped during shutdown,
                            // ends the loop and leaves the updater window as it is.
                            return;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogInfo("检测更新错误: " + ex.Message);
            }
        }


        /// <summary>
        /// Quotes one argument so a Windows command-line parser reads it back unchanged.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // A null or empty value becomes an empty pair of quotes, so the argument keeps its
            // position.
            if (string.IsNullOrEmpty(value)) return "\"\"";
            // Values with no space, tab, newline, vertical tab or quote are returned as they are,
            // such as en_us.
            if (value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0) return value;
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes are counted and written only once the next character is known:
                // before a quote they are doubled and one more escapes the quote, so say "hi"
                // becomes "say \"hi\"", while other backslashes are copied as they are.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so they do not escape the closing quote: C:\dir x\
            // becomes "C:\dir x\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Synchronous GET that reads the whole response body as UTF-8 and deserializes it as JSON
        /// into T.
        /// </summary>
        public static T Get<T>(string url, string jid = "", string vwt = "", string contentType = "application/json")
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // Ten seconds, in milliseconds, for the request before it fails.
                request.Timeout = 10000;
                request.Method = "Get";
                request.ContentType = contentType;
                request.Accept = "application/json";
                request.Headers.Add("Cache-Control", "no-cache");
                // The jid and token headers are sent only when their values are not empty.
                if (!String.IsNullOrEmpty(jid)) request.Headers.Add("jid", jid);
                if (!String.IsNullOrEmpty(vwt)) request.Headers.Add("token", vwt);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.UTF8);
                string content = myStreamReader.ReadToEnd();
                return JsonConvert.DeserializeObject<T>(content);
            }
            catch (Exception ex)
            {
                // Any failure is thrown again as a plain Exception carrying only the original
                // message, so callers see one exception type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Picks a camera and opens it, or shows the device picker or no-camera hint; queued with
        /// InvokeAsync so it can be called from any thread and returns at once.
        /// </summary>
        public void SetMainVideoModel()
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var settingInstance = _containerProvider.Resolve<SettingInstance>();
                // Without a stored licence code nothing happens, and the gesture setting is not
                // read either.
                if (!string.IsNullOrWhiteSpace(settingInstance.GetLicencesCode()))
                {
                    var cameraCollection = _videoInstance.GetVideoCollection();
                    CameraDeviceModel model = null;

                    // Camera selection runs only when the collection has at least one USB camera.
                    if (cameraCollection.Count > 0 && cameraCollection.Any(x => x.CameraType == CameraTypeEnum.USB))//如果存在摄像头
                    {
                        var lastInstance = _containerProvider.Resolve<LastSettingInstance>();
                        var lastModel = lastInstance.GetLastSetting();

                        //设定上一次摄像头
                        if (cameraCollection.Any(x => x.DeviceVID == lastModel.DeviceVid && x.DevicePID == lastModel.DevicePid))
                        {
                            // The saved camera is preferred; the match above compares VID and PID
                            // exactly, and this lookup ignores case.
                            model = cameraCollection.Where(x => x.DeviceVID.ToUpper() == lastModel.DeviceVid.ToUpper() && x.DevicePID.ToUpper() == lastModel.DevicePid.ToUpper()).First();
                        }
                        else
                        {
                            // With no saved camera present, the first entry of the ordering from
                            // GetOrderList is used.
                            model = _videoInstance.GetOrderList(cameraCollection).First();
                        }

                        var active = _videoInstance.GetCurrentVideo();

                        // A camera is opened only when no video is active, so an open stream is
                        // not replaced.
                        if (active == null)
                        {
                            if (!string.IsNullOrWhiteSpace(model.IP))
                            {
                                // A network camera, one with a non-blank IP, whose stored account
                                // fails the check prompts for new credentials.
                                if (!_videoInstance.CheckNetDevAuthentication(model.DeviceIndex, model.Account, model.Password))
                                {
                                    DialogParameters parameters = new DialogParameters();
                                    parameters.Add("index", model.DeviceIndex);
                                    parameters.Add("account", model.Account);
                                    parameters.Add("password", model.Password);

                                    // Prism's ShowDialog is modal, so the credentials entered are
                                    // copied into the model before OpenVideo is published below; a
                                    // cancel keeps the old ones.
                                    _dialogService.ShowDialog("AccountDialog", parameters, r =>
                                    {
                                        if (r.Result == ButtonResult.OK)
                                        {
                                            var account = r.Parameters.GetValue<string>("Account");
                                            var password = r.Parameters.GetValue<string>("Password");
                                            model.Account = account;
                                            model.Password = password;
                                        }
                                    }
                                    , "CommonDialogWindow");
                                }
                            }

                            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.HideCameraFindEvent, new Dictionary<string, object>
                            {
                                { "eventmodel", model }
                            });
                            EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.OpenVideo, model);
                        }

                        // The no-camera hint is hidden and the touch panels opened whether or not
                        // a camera was opened just now.
                        PublishCameraInfo(0);
                        OpenTouchPanel();
                    }
                    else
                    {
                        // 1 shows the no-camera hint; it changes to 0 only when the device picker
                        // closes with a true result.
                        var value = 1;
                        if (cameraCollection.Count > 0)
                        {
                            // Kept in the field so that HotDeviceChange can see whether this
                            // window is still active.
                            deviceList = new DeviceList();
                            deviceList.Owner = Application.Current.MainWindow;

                            // Modal on the main window; a false or null result keeps the hint
                            // shown.
                            if (deviceList.ShowDialog().GetValueOrDefault())
                            {
                                value = 0;
                            }
                        }
                        PublishCameraInfo(value);
                    }
                    // Convert.ToBoolean reads True or False in any case and gives false for a
                    // missing value; any other text throws.
                    IsEnableGestrueReference = Convert.ToBoolean(ConfigurationHelper.Read("IsEnableGestrueReference"));
                }
            });

        }

        /// <param name="isShow">0：不显示 1：显示</param>
        private void PublishCameraInfo(int isShow)
        {
            // Logs the value, then publishes SetNoCameraInfo with it under the HintInfoEvent value
            // key.
            LogHelper.LogInfo($"Set Show Camera Info :{isShow.ToString()}");
            var maps = new Dictionary<string, object> { { nameof(HintInfoEvent.value), isShow } };
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.SetNoCameraInfo, maps);
        }
        /// <summary>
        /// 打开触摸设置
        /// </summary>
        private void OpenTouchPanel()
        {
            // The TouchPanel setting is a semicolon list of VID,PID pairs. ABCD,1234 gives the
            // pattern vid_abcd&pid_1234. Blank entries are skipped, and each other entry needs a
            // comma.
            var panel = ConfigurationHelper.Read("TouchPanel").ToUpper();
            var panels = panel.Split(';');
            foreach (var item in panels)
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    var vidpid = item.Split(',');
                    // The pattern is lower-cased, and Contains is case-sensitive, so it matches
                    // only device paths written in lower case.
                    var vidpidStr = ("vid_" + vidpid[0] + "&pid_" + vidpid[1]).ToLower();
                    var devicePaths = _hidService.GetHidDevices();
                    foreach (var path in devicePaths)
                    {
                        if (path.Contains(vidpidStr))
                        {
                            // Every HID path that contains the pattern is opened, and a read
                            // thread is started only for a device that opened.
                            var res = _hidService.OpenHidDevice(path);
                            if (res)
                            {
                                _hidService.StartReadThread(path, _receiveHidData);
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 关闭触摸屏
        /// </summary>
        private void CloseTouchPanel()
        {
            // Releases the HID service as a whole; OpenTouchPanel is the only place that reopens
            // devices.
            _hidService.Dispose();
        }

        /// <summary>
        /// 接收Hid数据
        /// </summary>
        /// <param name="path"></param>
        /// <param name="data"></param>
        private void ReceiveHidData(string path, byte[] data)
        {
            // Three fixed device patterns decide where the command byte sits in each report; data
            // from any other path is ignored.
            string referenceSplit = "vid_1a86&pid_e429";
            string OBPopenHdmiPort = "vid_2e5a&pid_0d0f";
            string ConesPOC2PopenHdmiPort = "vid_2e5a&pid_100f";

            var dataStr = string.Empty;
            if (path.Contains(referenceSplit))
            {
                // The fifth byte of the report, as an ASCII character, is the command, so the
                // report must hold at least five bytes.
                dataStr = Convert.ToString(Encoding.ASCII.GetChars(data)[4]);
            }
            else if (path.Contains(OBPopenHdmiPort) || path.Contains(ConesPOC2PopenHdmiPort))
            {
                // For these two devices the command is the fourth byte instead.
                dataStr = Convert.ToString(Encoding.ASCII.GetChars(data)[3]);
            }
            // A code that is no ReceiveTypeEnum name or number, such as a key release, is ignored.
            if (!string.IsNullOrWhiteSpace(dataStr) && Enum.TryParse(dataStr, out ReceiveTypeEnum type))
            {

                //如果当前类型与上一次类型相同，并且与上一次点击时间小于10毫秒，则不做反应
                if (type == _lastType && (DateTime.Now - _lastCallTime).TotalMilliseconds < 10)
                {
                    return;
                }

                // Called from HID read threads, so the repeat filter reads and writes these static
                // fields off the dispatcher thread.
                _lastType = type;
                _lastCallTime = DateTime.Now;
                SendHidData(type);
            }
        }

        /// <summary>
        /// Time of the last command accepted; starting at MinValue means the first command always
        /// passes the filter.
        /// </summary>
        private static DateTime _lastCallTime = DateTime.MinValue;

        /// <summary>
        /// 指令发送
        /// </summary>
        /// <param name="type">0:参考图 1:Line1 2:Line2 3:Full 4:PTZ 5:PIP 6:全屏</param>
        private void SendHidData(ReceiveTypeEnum type)
        {
            // Serves both the HID read threads and the EU key callback.
            LogHelper.LogInfo($"ReceiveTypeEnum :{type}");
            //发送指令
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The command is republished as a SetCH9323Data message; BeginInvoke queues it
                // without waiting.
                _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
                {
                    Action = ActionEnum.SetCH9323Data,
                    Message = "Set CH9323 Data",
                    Entity = new ReceiveEntity { ReceiveTypeEnum = type }
                });
            }));
            // Invoke blocks the calling read thread until the dispatcher has handled the window
            // change.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (type == ReceiveTypeEnum.StartApp)
                {
                    WindowState windowState = Application.Current.MainWindow.WindowState;
                    // StartApp toggles between maximized and minimized; a window in the normal
                    // state is left unchanged.
                    if (windowState == WindowState.Maximized)
                    {
                        windowState = WindowState.Minimized;
                    }
                    else if (windowState == WindowState.Minimized)
                    {
                        windowState = WindowState.Maximized;
                    }

                    Application.Current.MainWindow.WindowState = windowState;
                }
            }));
        }

        /// <summary>
        /// 接收EU键盘数据
        /// </summary>
        /// <param name="lstate"></param>
        /// <param name="dwVidPid"></param>
        /// <param name="dwCS"></param>
        private void ReceiveEUData(int lstate, IntPtr dwVidPid, IntPtr dwCS)
        {
            // Only state 1 is acted on; any other state is ignored.
            if (lstate == 1)
            {
                //发送指令
                SendHidData(ReceiveTypeEnum.StartApp);
            }
        }
    }
}
