/*
 * Drives the live camera view. It opens, switches and closes cameras, shows each rendered frame
 * through a bound image, and routes drawing, masking, adjustment, snapshot, crop and
 * screen-recording requests from the Prism event aggregator to the BirdEyesViewExControl and to
 * VideoInstance. Messages arrive through the one subscription InitEvent makes and are delivered on
 * the UI thread. They are split by action, and most of them are gated by currentAppType, which
 * drops view work while the flashcard or image app is active. Most handlers use the control
 * directly, and it is known only after the Loaded command runs. Results go back out as published
 * events: photo and video Add events, IsCanShot at the end of most shot paths, and a fixed
 * sequence of camera-state events from SetVideoSuccess.
 */
using CmCaptureService.Model;
using CommonLib.Controls;
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using ImageProcService;
using MToolkit.Log;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Services.Entity;
using Services.Instances;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoModel.Controls;

namespace VideoModel.ViewModels
{
    public class VideoViewModel : BindableBase
    {
        /// <summary>
        /// The constructor resolves VideoInstance, SettingInstance, LanguageInstance and
        /// LastSettingInstance once into these fields. CaptureImage, CuttingImage,
        /// SnapshotComplete, ReceiveVideoMsg and SetResolution resolve the same types again from
        /// _containerProvider at call time.
        /// </summary>
        private IEventAggregator _event;
        private IContainerProvider _containerProvider;
        private VideoInstance _videoInstance;
        private SettingInstance _settingInstance;
        private LanguageInstance _languageInstance;
        private LastSettingInstance _lastSettingInstance;

        /// <summary>
        /// Only Loaded sets _birdEyesEx. DrawFrame and ReceiveAdjustment test it for null, while
        /// the event, shot and video handlers and SetVideoSuccess use it directly, so they need
        /// Loaded to have run first.
        /// </summary>
        private BirdEyesViewExControl _birdEyesEx;


        /// <summary>
        /// Width and Height hold the frame size that DrawFrame last applied to the control. They
        /// stay 0 until a frame arrives after the control has a laid-out width, and CuttingImage
        /// divides by Width.
        /// </summary>
        public double Width { get; set; } = 0;
        public double Height { get; set; } = 0;

        /// <summary>
        /// ReceiveEventMsg, ReceiveAdjustment and ShotMsg act only while this is MainView.
        /// FlashCard and OpenImageViewControl move it away, and OpenSpectrometerControl or
        /// OpenInstructorApp bring it back.
        /// </summary>
        private CurrentAppTypeEnum currentAppType = CurrentAppTypeEnum.MainView;
        
        /// <summary>
        /// currentMode records which masking or spotlight mode MaskingMsg last turned on, so that a
        /// second request for the same mode hides it. HiddenMarking sets it back to None.
        /// </summary>
        private MaskingEnum currentMode = MaskingEnum.None;
        /// <summary>
        /// isFirstLoad lets DrawFrame publish FirstLoad and SortVideos once, on the first frame it
        /// sizes. Nothing sets it back to true.
        /// </summary>
        private bool isFirstLoad = true;

        /// <summary>
        /// While a recording runs, the timer writes the stopwatch's elapsed time into RecordTime
        /// once a second. Both objects live as long as the view model and are reused for each
        /// recording.
        /// </summary>
        private Timer timer;
        private Stopwatch stopwatch;

        /// <summary>
        /// tempVideoPath holds the file name of the recording under way. StartRecord sets it on
        /// success, and the continuation in StopRecord reads it and then clears it.
        /// </summary>
        private string tempVideoPath = string.Empty;

        /// <summary>
        /// Frame takes every image the camera renders through DrawFrame, and it is set to null when
        /// the camera closes.
        /// </summary>
        private ImageSource frame;
        public ImageSource Frame
        {
            get { return frame; }
            set { SetProperty(ref frame, value); }
        }

        /// <summary>
        /// ReceiveAdjustment toggles isMirror and isFlip, and DefaultParameter resets them.
        /// CuttingImage reads them to pick the flip it applies to a cropped file.
        /// </summary>
        private bool isMirror = false;
        private bool isFlip = false;
        /// <summary>The crop format (1 single, 2 multiple) of the crop shot under way.</summary>
        private int cutType;

        private bool isShowLeftBottomButton = false;

        public bool IsShowLeftBottomButton
        {
            get { return isShowLeftBottomButton; }
            set { SetProperty(ref isShowLeftBottomButton, value); }
        }

        /// <summary>
        /// MarkingType is true for transparent masking and false for solid masking. Both kinds
        /// share IsShowMarking, and the spotlight modes leave MarkingType as it was.
        /// </summary>
        private bool markingType = false;

        public bool MarkingType
        {
            get { return markingType; }
            set { SetProperty(ref markingType, value); }
        }

        /// <summary>
        /// MaskingMsg sets at most one of IsShowMarking, IsShowEllipseMarking and IsShowSpotlight
        /// at a time, and HiddenMarking clears all three.
        /// </summary>
        private bool isShowEllipseMarking = false;

        public bool IsShowEllipseMarking
        {
            get { return isShowEllipseMarking; }
            set { SetProperty(ref isShowEllipseMarking, value); }
        }

        private bool isShowMarking = false;

        public bool IsShowMarking
        {
            get { return isShowMarking; }
            set { SetProperty(ref isShowMarking, value); }
        }

        private bool isShowSpotlight = false;

        public bool IsShowSpotlight
        {
            get { return isShowSpotlight; }
            set { SetProperty(ref isShowSpotlight, value); }
        }

        /// <summary>
        /// Angle is set from SetAngle adjustments. DefaultParameter reads it, and CuttingImage
        /// reads it to rotate a cropped file when it is not 0.
        /// </summary>
        private double angle = 0;

        public double Angle
        {
            get { return angle; }
            set { SetProperty(ref angle, value); }
        }

        private bool isCanUndo = false;

        public bool IsCanUndo
        {
            get { return isCanUndo; }
            set
            {
                // The setter publishes IsCanUndo on every assignment. This happens even when
                // SetProperty finds the value unchanged and raises no PropertyChanged, so
                // listeners hear about each set.
                SetProperty(ref isCanUndo, value);
                var param = new Dictionary<string, object>()
                {
                    {"eventmodel",new UndoEntity(IsCanUndo) }
                };
                EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanUndo, param);
            }
        }

        private bool hasDevice = false;
        /// <summary>
        /// HasDevice follows the SetNoCameraInfo events that SetVideoSuccess publishes after each
        /// open or change.
        /// </summary>
        public bool HasDevice
        {
            get { return hasDevice; }
            set { SetProperty(ref hasDevice, value); }
        }

        private bool isShowRecordTime = false;
        public bool IsShowRecordTime
        {
            get { return isShowRecordTime; }
            set { SetProperty(ref isShowRecordTime, value); }
        }

        /// <summary>
        /// RecordTime starts at 00:00:00, is written by the timer callback in hh:mm:ss form, and
        /// returns to 00:00:00 in StopRecord.
        /// </summary>
        private string recordTime = "00:00:00";

        public string RecordTime
        {
            get { return recordTime; }
            set { SetProperty(ref recordTime, value); }
        }

        #region 语言绑定
        /// <summary>
        /// LoadLanguage fills DeviceTipText and RecordingText, once in the constructor and again
        /// for each Language message.
        /// </summary>
        private string deviceTipText;

        public string DeviceTipText
        {
            get { return deviceTipText; }
            set { SetProperty(ref deviceTipText, value); }
        }

        private string recordingText;

        public string RecordingText
        {
            get { return recordingText; }
            set { SetProperty(ref recordingText, value); }
        }

        #endregion

        public ICommand LoadedCommand { get; set; }
        /// <summary>
        /// Resolves the services, wires LoadedCommand, builds the idle record timer and reads the
        /// texts. It subscribes to no events, so messages reach the view model only after InitEvent
        /// is called.
        /// </summary>
        public VideoViewModel(IEventAggregator @event,IContainerProvider containerProvider)
        {
            _event = @event;
            _containerProvider = containerProvider;
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            _settingInstance = containerProvider.Resolve<SettingInstance>();
            _languageInstance = containerProvider.Resolve<LanguageInstance>();
            _lastSettingInstance = containerProvider.Resolve<LastSettingInstance>();

            // The view passes its control as the command parameter, and Loaded expects a
            // BirdEyesViewExControl.
            LoadedCommand = new Prism.Commands.DelegateCommand<Object>(Loaded);

            stopwatch = new Stopwatch();
            // The timer is created stopped, with due time and period both infinite. It is started only
            // by StartRecord and stopped again by StopRecord through Change, and the stopwatch is
            // passed as its state.
            timer = new Timer(Tick_Time, stopwatch, Timeout.Infinite, Timeout.Infinite);

            LoadLanguage();
        }

        /// <summary>
        /// Reads both texts from the language service by key. The properties raise PropertyChanged
        /// only when a text differs from the one held.
        /// </summary>
        private void LoadLanguage()
        {
            DeviceTipText = _languageInstance.Read("MainVideo_DeviceTip");
            RecordingText = _languageInstance.Read("VideoModel_Recording");
        }

        /// <summary>
        /// Keeps the control, hooks its ScaleChangeEvent to ScaleChange and its FocusEvent to
        /// FocusThis, and publishes the current undo state so listeners start in step. The
        /// parameter must be a BirdEyesViewExControl: as yields null otherwise, and the first
        /// subscription then throws.
        /// </summary>
        private void Loaded(object obj)
        {
            _birdEyesEx = obj as BirdEyesViewExControl;

            _birdEyesEx.ScaleChangeEvent += ScaleChange;
            _birdEyesEx.FocusEvent += FocusThis;
            var param = new Dictionary<string, object>()
            {
                {"eventmodel",new UndoEntity(IsCanUndo) }
            };
            EventAggregatorExtendHelper.PublishEvent(_event,EventEnum.IsCanUndo,param);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitEvent()
        {
            // ThreadOption.UIThread makes Prism deliver every BaseEvent message on the UI thread.
            // Until this runs, ReceiveMsg gets nothing.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg, ThreadOption.UIThread);
        }

        /// <summary>
        /// 绘制摄像头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DrawFrame(object sender, EventArgs e)
        {
            // DrawFrame is attached to a device's OnRenderEvent only after an open or change
            // succeeds, and it is detached on close or on change. e must be OnRenderEventArgs
            // carrying an image.
            OnRenderEventArgs onRenderEventArgs = e as OnRenderEventArgs;
            
            double width = onRenderEventArgs.Image.Width;
            double height=onRenderEventArgs.Image.Height;

            // Frame is set before the size check, so each image is shown even while its size has
            // not been applied yet.
            Frame = onRenderEventArgs.Image;

            // A new size is applied when the width or the height differs from the stored size.
            if (width != Width || height != Height)
            {
                // The size is applied only once the control has a laid-out width. Until then Width
                // and Height keep their old values, the test above stays true, and the next frame
                // tries again. Example: a 1920x1080 frame arriving before layout leaves Width at
                // 0, and the first frame after layout stores 1920 and 1080.
                if (_birdEyesEx != null && _birdEyesEx.RenderSize.Width > 0)
                {
                    Width = width;
                    Height = height;

                    if (_birdEyesEx != null)
                    {
                        _birdEyesEx.SetSize(Width, Height);
                        // AdaptiveSize(false) is the same call the Minimize adjustment makes, and
                        // it runs each time the frame size changes.
                        _birdEyesEx.AdaptiveSize(false);

                        if (isFirstLoad)
                        {
                            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.FirstLoad);

                            //切换缩略图
                            EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.SortVideos);

                            isFirstLoad = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 接受推送消息
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveMsg(BaseEntity entity)
        {
            // Routes on the message's Action and casts Entity to the type that action carries.
            // Actions not listed here are ignored.
            switch (entity.Action)
            {
                case ActionEnum.Event:
                    ReceiveEventMsg(entity.Entity as EventEntity);
                    break;
                case ActionEnum.Adjustment:
                    ReceiveAdjustment(entity.Entity as AdjustmentEntity);
                    break;
                case ActionEnum.Shot:
                    ShotMsg(entity.Entity as ShotEntity);
                    break;
                case ActionEnum.Video:
                    ReceiveVideoMsg(entity.Entity as VideoEntity);
                    break;
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
            }
        }

        /// <summary>
        /// 接收事件
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveEventMsg(EventEntity entity)
        {
            // These two events switch back to MainView before the gate below, so they are handled
            // even while another app has taken over.
            if (entity.EventAction == EventEnum.OpenSpectrometerControl
                || entity.EventAction == EventEnum.OpenInstructorApp)
            {
                this.currentAppType = CurrentAppTypeEnum.MainView;
            }

            // FreezeScreen applies whatever the app type. Convert.ToBoolean turns any nonzero
            // numeric value into true.
            if (entity.EventAction == EventEnum.FreezeScreen)
            {
                _birdEyesEx.IsShow = Convert.ToBoolean(entity.Value);
            }

            if (this.currentAppType == CurrentAppTypeEnum.MainView)
            {
                switch (entity.EventAction)
                {
                    case EventEnum.SetDraw:
                        //工具条默认开启功能
                        var drawEntity = entity.EventModel as DrawEntity;
                        // Enum.Parse converts the entity's Type into DrawTypeEnum by name, so the
                        // names must match, and an unknown name throws.
                        SyncDrawParameter((DrawTypeEnum)Enum.Parse(typeof(DrawTypeEnum), drawEntity.Type.ToString()));
                        break;
                    case EventEnum.SetPenColor:

                        var penColor = entity.EventModel as DrawEntity;
                        // Pen colour, size, opacity, vanish time and eraser size are taken
                        // straight from the DrawEntity fields and passed to the control.
                        _birdEyesEx.SetPenColor(penColor.Brush.Color);

                        break;
                    case EventEnum.SetPenSize:
                        var penSize = entity.EventModel as DrawEntity;
                        _birdEyesEx.SetPenSize(penSize.Size);
                        break;
                    case EventEnum.SetPenOpacity:
                        var penOpacity = entity.EventModel as DrawEntity;
                        _birdEyesEx.SetPenOpacity(penOpacity.DrawOpacity);
                        break;
                    case EventEnum.SetPenDisTime:
                        var penDisTime = entity.EventModel as DrawEntity;
                        _birdEyesEx.SetPenDisTime(penDisTime.DisTime);
                        break;
                    case EventEnum.SetRectMode:
                        var penRectType = entity.EventModel as DrawEntity;
                        // Rectangle border types and eraser types are converted by name in the
                        // same way as SetDraw.
                        _birdEyesEx.SetRectType((RectBorderTypeEnum)Enum.Parse(typeof(RectBorderTypeEnum), penRectType.Type.ToString()));
                        break;
                    case EventEnum.SetEraserMode:
                        var eraserType = entity.EventModel as DrawEntity;
                        _birdEyesEx.SetEraserType((EraserTypeEnum)Enum.Parse(typeof(EraserTypeEnum), eraserType.Type.ToString()));
                        break;
                    case EventEnum.SetEraserSize:
                        var penEraserSize = entity.EventModel as DrawEntity;
                        _birdEyesEx.SetEraserSize(penEraserSize.Size);
                        break;
                    case EventEnum.Undo:
                        _birdEyesEx.Undo();//撤销
                        break;
                    case EventEnum.SetMarkingMode:
                        MaskingMsg(entity.EventModel as MaskingEntity);
                        break;
                    case EventEnum.SetFreeze:
                        // The numeric value is passed as it stands to VideoInstance.FreezeVideo.
                        _videoInstance.FreezeVideo(entity.Value);

                        break;
                    case EventEnum.FlashCard:
                        // Opening flashcards or the image viewer hides any mask or spotlight and
                        // switches currentAppType. After that, this switch, ReceiveAdjustment and
                        // ShotMsg ignore messages until OpenSpectrometerControl or
                        // OpenInstructorApp arrives.
                        HiddenMarking();
                        this.currentAppType = CurrentAppTypeEnum.FlashcardApp;
                        break;
                    case EventEnum.OpenImageViewControl:
                      
                        HiddenMarking();
                        this.currentAppType = CurrentAppTypeEnum.ImageApp;
                        break;
                    case EventEnum.OpenSpectrometerControl:
                        // Opening the spectrometer republishes the control's current scale for the
                        // current camera.
                        ScaleChange(_birdEyesEx.Scale);
                        break;
                    case EventEnum.AutoFocus://自动对焦
                        // Auto focus targets the index of the camera that VideoInstance reports as
                        // current.
                        _videoInstance.AutoFocus(_videoInstance.GetCurrentInfo().Index);
                        break;
                    
                    case EventEnum.SetNoCameraInfo:
                        // The HasDevice value is inverted: 0 means a device is present. This
                        // matches SetVideoSuccess, which publishes 0 on success and 1 on failure.
                        HasDevice = entity.Value == 0 ? true : false;
                        break;
                    case EventEnum.FocusThis:
                        _birdEyesEx.FocusThis();
                        break;
                    case EventEnum.StartRecord:
                        // Recording starts and stops only from MainView, and StartRecord and
                        // StopRecord are what start and stop the timer.
                        StartRecord();
                        break;
                    case EventEnum.StopRecord:
                        StopRecord();
                        break;
                    case EventEnum.RemoveLasso:
                        _birdEyesEx.RemoveLasso();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 更新画面
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveAdjustment(AdjustmentEntity entity)
        {
            // Adjustments need the control and MainView, and they are dropped otherwise.
            if ((_birdEyesEx != null) && this.currentAppType==CurrentAppTypeEnum.MainView)
            {
                switch (entity.AdjustmentAction)
                {
                    case AdjustmentEnum.Mirror:
                        // The flags follow each toggle so that CuttingImage can apply the same
                        // mirror or flip to a cropped file. The control is toggled separately, and
                        // the two stay in step only if every toggle goes through here. Like the
                        // control, they hold the frame's own mirror and flip: on a picture turned a
                        // quarter, a mirror on screen is a flip of the frame.
                        if (_birdEyesEx.IsTurned) this.isFlip = !this.isFlip;
                        else this.isMirror = !this.isMirror;
                        // SetMirrorOrFlip takes true for a mirror and false for a flip.
                        _birdEyesEx.SetMirrorOrFlip(true);
                        break;
                    case AdjustmentEnum.Flip:
                        if (_birdEyesEx.IsTurned) this.isMirror = !this.isMirror;
                        else this.isFlip = !this.isFlip;
                        _birdEyesEx.SetMirrorOrFlip(false);
                        break;
                    case AdjustmentEnum.FullScale:
                        // FullScale and Minimize call AdaptiveSize with true and false
                        // respectively.
                        _birdEyesEx.AdaptiveSize(true);
                        break;
                    case AdjustmentEnum.Minimize:
                        _birdEyesEx.AdaptiveSize(false);
                        break;
                    case AdjustmentEnum.SetAngle:

                        Angle = entity.Value;

                        break;
                    case AdjustmentEnum.SetZoom:
                        _birdEyesEx.SetZoom(entity.Value);
                        break;
                    case AdjustmentEnum.DefaultParameter:
                        this.isMirror = false;
                        this.isFlip = false;
                        // DefaultParameter clears both flags here and hands the stored Angle to
                        // the control.
                        _birdEyesEx.DefaultParameter(Angle);
                        break;
                }
            }
        }

        /// <summary>
        /// 切换工具
        /// </summary>
        /// <param name="drawType"></param>
        private void SyncDrawParameter(DrawTypeEnum drawType)
        {
            //工具条的默认值
            var toolsInstance = _containerProvider.Resolve<ToolsInstance>();

            // The tool is set first. For the four pen-like tools, the stored colour and size
            // follow. Opacity, vanish time, rectangle border and eraser settings are then applied
            // whichever tool was chosen, so the control carries the tool bar's current values.
            _birdEyesEx.SetDrawType(drawType);

            switch (drawType)
            {
                case DrawTypeEnum.SmoothPen:
                case DrawTypeEnum.HighlighterPen:
                case DrawTypeEnum.Rectangle:
                case DrawTypeEnum.DisappearPen:
                    // GetDrawParameter is called only for these four tool types.
                    DrawParameterEntity penEntity = toolsInstance.GetDrawParameter(drawType);

                    _birdEyesEx.SetPenColor(penEntity.Color.Color);

                    _birdEyesEx.SetPenSize(penEntity.Size);

                    break;
                default:
                    break;
            }

            _birdEyesEx.SetPenOpacity(toolsInstance.GetHighlighterPenOpacity());
            _birdEyesEx.SetPenDisTime(toolsInstance.GetDistimePenTime());
            _birdEyesEx.SetRectType(toolsInstance.GetRectBorderType());
            _birdEyesEx.SetEraserType(toolsInstance.GetEraserType());
            _birdEyesEx.SetEraserSize(toolsInstance.GetEraserSize());
        }

        /// <summary>
        /// 截屏
        /// </summary>
        /// <param name="entity"></param>
        private void ShotMsg(ShotEntity entity)
        {
            // Outside MainView a shot is ignored, and no IsCanShot is sent.
            if (this.currentAppType == CurrentAppTypeEnum.MainView)
            {
                // With no open camera, the shot is abandoned, but IsCanShot is still
                // published so the caller does not wait for it.
                if (_videoInstance.GetCurrentVideo() == null)
                {
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);
                    return;
                }

                SnapshotMaskControl control=null;
                // SnapshotRegion holds at most one SnapshotView: any old one is removed before the
                // new mask is added.
                IRegionManager region = _containerProvider.Resolve<IRegionManager>();
                switch (entity.ShotAction)
                {
                    case ShotEnum.Capture:

                        // A positive Seconds value goes to the mask control's constructor. Zero or
                        // a negative value uses the default constructor.
                        if (entity.Seconds > 0)
                        {
                            control = new SnapshotMaskControl(entity.Seconds);
                        }
                        else
                        {
                            control = new SnapshotMaskControl();
                        }

                        if (region.Regions["SnapshotRegion"].GetView("SnapshotView") != null)
                        {
                            region.Regions["SnapshotRegion"].RemoveAll();
                        }

                        region.Regions["SnapshotRegion"].Add(control, "SnapshotView");
                        // Cut types 1 and 2 take a raw capture through CaptureImage. Any other type
                        // renders the control through SnapshotComplete. Detaching before attaching
                        // keeps the handler from being added twice.
                        if (entity.CutType==1||entity.CutType == 2)
                        {
                            // cutType is kept in a field because CaptureImage reads it later, when
                            // the mask completes. A newer shot of type 1 or 2 overwrites it.
                            cutType = entity.CutType;
                            control.OnComplete -= SnapshotCompleteForCut;
                            control.OnComplete += SnapshotCompleteForCut;
                        }
                        else
                        {
                            control.OnComplete -= SnapshotComplete;
                            control.OnComplete += SnapshotComplete;
                        }
                        break;
                    case ShotEnum.AreaCapture:
                        // An area capture crops at once, using the rectangle the entity carries as
                        // Element.
                        CuttingImage(entity.Element);
                        break;
                }
            }
        }

        private void SnapshotCompleteForCut(object sender, EventArgs e)
        {
            // The mask is cleared as after an ordinary snapshot, so that it takes no more clicks.
            Application.Current.Dispatcher.Invoke(() =>
            {
                (sender as SnapshotMaskControl).OnComplete -= SnapshotCompleteForCut;
                _containerProvider.Resolve<IRegionManager>().Regions["SnapshotRegion"].RemoveAll();
            });
            CaptureImage();
        }

        /// <summary>
        /// Builds a photo name under the save path, prefixed with today's date in yyyy-MM-dd form
        /// or with the user's prefix. In AlwaysAsk mode the name is rebuilt under the chosen
        /// folder. VideoInstance then captures in the stored cut type, and each returned path is
        /// announced.
        /// </summary>
        private void CaptureImage()
        {
            var settingInstance = _containerProvider.Resolve<SettingInstance>();
            var videoInstance = _containerProvider.Resolve<VideoInstance>();

            string path = string.Empty;
            if (settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.YYYY_MM_DD)
            {
                path = PathHelper.GetNewPhotoName(settingInstance.GetCurrentSavePath(), DateTime.Now.ToString("yyyy-MM-dd"));
            }
            else
            {
                path = PathHelper.GetNewPhotoName(settingInstance.GetCurrentSavePath(), settingInstance.GetCurrentSavePrefix());
            }

            // In AlwaysAsk mode the user picks the folder. Cancelling ends the shot with
            // IsCanShot and saves nothing.
            if (settingInstance.GetSaveType() == SettingSaveTypeEnum.AlwaysAsk)
            {
                using (var folder = new System.Windows.Forms.FolderBrowserDialog())
                {
                    var result = folder.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        if (settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.YYYY_MM_DD)
                        {
                            path = PathHelper.GetNewPhotoName(folder.SelectedPath, DateTime.Now.ToString("yyyy-MM-dd"));
                        }
                        else
                        {
                            path = PathHelper.GetNewPhotoName(folder.SelectedPath, settingInstance.GetCurrentSavePrefix());
                        }
                    }
                    else
                    {
                        EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);
                        return;
                    }
                }
            }



            // The buffer is created with a capacity of 1024 because Capture can write back into
            // it. The result is read back as paths separated by ';', and each path is announced as
            // its own image. The camera crops in the chosen format for this shot.
            StringBuilder buffer = new StringBuilder(path, 1024);
            if (videoInstance.Capture(buffer, cutType))
            {
                // Split keeps empty entries, so text ending in ';' would produce an entry with an
                // empty path. Example: a.jpg;b.jpg yields two Add events.
                var paths = buffer.ToString().Split(';');
                foreach (var item in paths)
                {
                    FileEntity fileEntity = new FileEntity()
                    {
                        Id = Guid.NewGuid(),
                        FilePath = item,
                        Name = Path.GetFileName(item),
                        IsSelected = false,
                        FileType = 1
                    };

                    // Each path is announced as a separate photo with its own Guid, and FileType 1
                    // is the value used for photos here, while StopRecord uses 2 for a video.
                    EventAggregatorExtendHelper.PublishFileEvent(_event, FileActionEnum.Add, FileTypeEnum.Photo, fileEntity);
                }
            }
            // IsCanShot ends the shot whether or not the capture succeeded.
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);
        }

        /// <summary>
        /// 聚光灯
        /// </summary>
        /// <param name="maskingEntity"></param>
        private void MaskingMsg(MaskingEntity maskingEntity)
        {
            // Each mode toggles. Asking for the active mode while its overlay shows hides
            // everything. Asking for any other mode, or for the active one while it is hidden,
            // shows that overlay alone. Example: Transparent then Transparent leaves nothing
            // shown, and Transparent then Solid leaves IsShowMarking on with MarkingType false.
            switch (maskingEntity.MaskingAction)
            {
                case MaskingEnum.TransparentMasking:

                    if (currentMode == MaskingEnum.TransparentMasking&& IsShowMarking)
                    {
                        HiddenMarking();
                    }
                    else
                    {
                        IsShowMarking = true;
                        IsShowEllipseMarking = false;
                        IsShowSpotlight = false;

                        MarkingType = true;
                        currentMode = MaskingEnum.TransparentMasking;
                    }
                    break;
                case MaskingEnum.SolidMasking:
                    if (currentMode == MaskingEnum.SolidMasking && IsShowMarking)
                    {
                        HiddenMarking();
                    }
                    else
                    {
                        IsShowMarking = true;
                        IsShowEllipseMarking = false;
                        IsShowSpotlight = false;
                        MarkingType = false;
                        currentMode = MaskingEnum.SolidMasking;
                    }
                    break;
                case MaskingEnum.EllipseSpotlight:
                    if (currentMode == MaskingEnum.EllipseSpotlight && IsShowEllipseMarking)
                    {
                        HiddenMarking();
                    }
                    else
                    {
                        IsShowMarking = false;
                        IsShowEllipseMarking = true;
                        IsShowSpotlight = false;
                        currentMode = MaskingEnum.EllipseSpotlight;
                    }
                    break;
                case MaskingEnum.RectangleSpotlight:
                    if (currentMode == MaskingEnum.RectangleSpotlight && IsShowSpotlight)
                    {
                        HiddenMarking();
                    }
                    else
                    {
                        IsShowMarking = false;
                        IsShowEllipseMarking = false;
                        IsShowSpotlight = true;
                        currentMode = MaskingEnum.RectangleSpotlight;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears all three overlays and the mode. Because currentMode is then None, the next mode
        /// request falls into the showing branch.
        /// </summary>
        private void HiddenMarking()
        {
            IsShowMarking = false;
            IsShowEllipseMarking = false;
            IsShowSpotlight = false;
            currentMode = MaskingEnum.None;
        }

        /// <summary>
        /// 视频头
        /// </summary>
        /// <param name="entity"></param>
        private void ReceiveVideoMsg(VideoEntity entity)
        {
            // DeviceModel is cast with as. OpenVideo and CloseVideo skip a null model, while
            // ChangeVideo expects a model that is not null.
            var deviceModel = entity.DeviceModel as CameraDeviceModel;

            var videoInstance = _containerProvider.Resolve<VideoInstance>();

            // hasDevice holds the result of opening the camera. It decides whether DrawFrame is
            // attached and which SetNoCameraInfo value SetVideoSuccess sends.
            bool hasDevice = false;
            switch (entity.VideoAction)
            {
                case VideoEnum.OpenVideo:
                    if (deviceModel != null)
                    {
                        LogHelper.LogInfo($"VideoVM Open Video Index:{deviceModel.DeviceIndex} Name:{deviceModel.DeviceName} {deviceModel.CurrentResolution}");

                        SetResolution(deviceModel);

                        //旋转可视化镜头
                        string visualizerRotate = ConfigurationHelper.Read("HasTouchPanelVisualizer").ToLower();
                        string device = deviceModel.DeviceVID.ToLower() + "," + deviceModel.DevicePID.ToLower() + ";";
                        if (visualizerRotate.Contains(device))
                        {
                            // A listed device opens at the first resolution it lists, replacing
                            // the one SetResolution picked.
                            deviceModel.CurrentResolution = deviceModel.DeviceResolution[0];
                            RotateVisualizer(visualizerRotate, device, deviceModel);
                        }

                        // CurrentResolution must have the form WIDTHxHEIGHT: 1280x720 gives 1280
                        // and 720. A value without a number on each side of x throws here.
                        string[] resolutionArray = deviceModel.CurrentResolution.Split('x');
                        int width = Convert.ToInt32(resolutionArray[0]);
                        int height = Convert.ToInt32(resolutionArray[1]);

                        hasDevice = videoInstance.OpenVideo(deviceModel, width, height);//公用方法

                        if (hasDevice)
                        {
                            // DrawFrame is attached only when the camera opened, so a failed open
                            // shows no frames.
                            deviceModel.OnRenderEvent += DrawFrame;
                        }

                        // SetVideoSuccess runs whether or not the open succeeded, with false as
                        // isChangedVideo.
                        SetVideoSuccess(videoInstance, deviceModel, false, hasDevice);//公用方法
                    }
                    break;
                case VideoEnum.ChangeVideo:
                    LogHelper.LogInfo($"VideoVM Change Video Index:{deviceModel.DeviceIndex} Name:{deviceModel.DeviceName} {deviceModel.CurrentResolution} Foramt: {deviceModel.CurrentFormat.Format}");

                    // If a camera is already open, its frames are detached and VideoInstance
                    // switches to the new camera. If none is open, the new camera is opened much
                    // as in OpenVideo.
                    var oldDevice = videoInstance.GetCurrentVideo();
                    string visualizerCollection = ConfigurationHelper.Read("HasTouchPanelVisualizer").ToLower();
                    if (oldDevice != null)
                    {
                        oldDevice.OnRenderEvent -= DrawFrame;
                        SetResolution(deviceModel);

                        string dev = deviceModel.DeviceVID.ToLower() + "," + deviceModel.DevicePID.ToLower() + ";";
                        if (visualizerCollection.Contains(dev))
                        {
                            deviceModel.CurrentResolution = deviceModel.DeviceResolution[0];

                            RotateVisualizer(visualizerCollection, dev, deviceModel);
                        }
                        hasDevice = videoInstance.ChangeVideo(deviceModel);//公用方法
                        if (hasDevice)
                        {
                            deviceModel.OnRenderEvent += DrawFrame;
                        }
                    }
                    else
                    {
                        SetResolution(deviceModel);
                        string device = deviceModel.DeviceVID.ToLower() + "," + deviceModel.DevicePID.ToLower() + ";";
                        if (visualizerCollection.Contains(device))
                        {
                            deviceModel.CurrentResolution = deviceModel.DeviceResolution[0];

                            //旋转可视化镜头
                            deviceModel.Rotate = 90;
                            RotateAngle(90);
                        }
                        else
                        {
                            RotateAngle(0);
                        }

                        string[] resolutionArray = deviceModel.CurrentResolution.Split('x');
                        int width = Convert.ToInt32(resolutionArray[0]);
                        int height = Convert.ToInt32(resolutionArray[1]);

                        hasDevice = videoInstance.OpenVideo(deviceModel, width, height);//公用方法

                        if (hasDevice)
                        {
                            deviceModel.OnRenderEvent += DrawFrame;
                        }
                    }
                    // The new camera's VID and PID are set on the object that GetLastSetting
                    // returns.
                    LastSettingEntity lastSettingEntity = _lastSettingInstance.GetLastSetting();
                    lastSettingEntity.DevicePid = deviceModel.DevicePID;
                    lastSettingEntity.DeviceVid = deviceModel.DeviceVID;
                    // isChangedVideo true makes SetVideoSuccess pass the device along with
                    // SortVideos.
                    SetVideoSuccess(videoInstance, deviceModel, true, hasDevice);//公用方法
                    break;
                case VideoEnum.CloseVideo:
                    // The record timer is stopped when a camera closes; it is kept for the next
                    // recording.
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                    // With a null model, the null-conditional accesses log empty fields and only
                    // the timer is stopped.
                    LogHelper.LogInfo($"VideoVM Close Video Index:{deviceModel?.DeviceIndex} Name:{deviceModel?.DeviceName} {deviceModel?.CurrentResolution}");
                    if (deviceModel != null)
                    {                      
                        videoInstance.CloseVideo(deviceModel);
                        Frame = null;
                        deviceModel.OnRenderEvent -= DrawFrame;
                    }
                    break;
            }
        }

        /// <summary>
        /// 设置分辨率
        /// </summary>
        /// <param name="deviceModel"></param>
        private void SetResolution(CameraDeviceModel deviceModel)
        {
            // Resets rotation to 0, both on the model and through a SetAngle event, then picks a
            // resolution: the last saved one if the device offers it, else 1920x1080 if offered,
            // else the first listed. Example: saved 1280x720 on a device offering 640x480 and
            // 1920x1080 gives 1920x1080. The last fallback needs at least one listed resolution.
            var lastSettingInstance= _containerProvider.Resolve<LastSettingInstance>();

            deviceModel.Rotate = 0;
            RotateAngle(0);

            if (deviceModel.DeviceResolution.Any(x => x.Equals(lastSettingInstance.GetLastSetting().Resolution)))
            {
                deviceModel.CurrentResolution = lastSettingInstance.GetLastSetting().Resolution;
            }
            else
            {
                if (deviceModel.DeviceResolution.Any(x => x.Equals("1920x1080")))
                {
                    deviceModel.CurrentResolution = "1920x1080";
                }
                else
                {
                    deviceModel.CurrentResolution = deviceModel.DeviceResolution[0];
                }
            }
        }

        /// <summary>
        /// 旋转可视化镜头
        /// </summary>
        /// <param name="visualizerCollection"></param>
        /// <param name="device"></param>
        /// <param name="deviceModel"></param>
        private void RotateVisualizer(string visualizerCollection, string device, CameraDeviceModel deviceModel)
        {
            // The trailing ';' is dropped so the key can be found inside an entry, and each
            // matching entry must begin with a number before ':'. Example: key abcd,1234 in
            // 1:abcd,1234;0:ef01,2345 picks 1:abcd,1234, reads 1 and turns the camera 90 degrees.
            // A leading 0 keeps the zero rotation that SetResolution set. First throws when
            // nothing matches, and both callers test Contains beforehand.
            device = device.Replace(";", "");

            string[] visualizerArray = visualizerCollection.Split(';');
            int rotateNum = 0;
            string rotateStr = visualizerArray.Where(x => x.Contains(device)).First();

            rotateNum = Convert.ToInt32(rotateStr.Split(':')[0]);
            if (rotateNum != 0)
            {
                deviceModel.Rotate = 90;
                RotateAngle(90);
            }
        }

        /// <summary>
        /// 设置视频头完成状态
        /// </summary>
        private void SetVideoSuccess(VideoInstance videoInstance, CameraDeviceModel deviceModel, bool isChangedVideo, bool result)
        {
            // Publishes, in this order: whether the camera can auto focus, as 0 or 1; a Loaded
            // adjustment with the device id and index; the current scale; a SortVideos request;
            // SetNoCameraInfo, 0 on success and 1 on failure; and the device model itself. Reading
            // _birdEyesEx.Scale requires Loaded to have run.
            var param = new Dictionary<string, object>()
            {
                { "value", Convert.ToInt32(videoInstance.IsCanAutoFocus(deviceModel.DeviceIndex)) }
            };
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanAutoFocus, param);

            var param2 = new Dictionary<string, object>()
            {
                { "id", deviceModel.Id},
                { "filetype", FileTypeEnum.Visualizer},
                { "deviceindex", deviceModel.DeviceIndex}
            };
            EventAggregatorExtendHelper.PublishAdjustmentEvent(_event, AdjustmentEnum.Loaded, param2);

            ScaleChange(_birdEyesEx.Scale);
            EventAggregatorExtendHelper.PublishVideoEvent(_event, VideoEnum.SortVideos, isChangedVideo ? deviceModel : null);

            var param3 = new Dictionary<string, object>()
            {
                { "value", result ? 0 : 1 }
            };
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.SetNoCameraInfo, param3);

            var param4 = new Dictionary<string, object>()
            {
                { "eventmodel", deviceModel }
            };
            EventAggregatorExtendHelper.PublishEvent(_event,EventEnum.DeviceModel, param4);
        }

        /// <summary>
        /// 旋转控件角度
        /// </summary>
        /// <param name="angle"></param>
        private void RotateAngle(double angle)
        {
            // Publishes the angle as a SetAngle adjustment instead of writing Angle here.
            var param = new Dictionary<string, object>()
            {
                { "id", Guid.Empty },
                { "value", angle}
            };
            EventAggregatorExtendHelper.PublishAdjustmentEvent(_event, AdjustmentEnum.SetAngle, param);
        }

        /// <summary>
        /// 截屏
        /// </summary>
        private void SnapshotComplete(object sender, EventArgs e)
        {
            // The whole shot runs through the dispatcher, so the dialog and the control are used
            // on the UI thread. The handler first detaches itself and clears the mask.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // An exception anywhere in the shot is logged and still ends the shot with
                // IsCanShot.
                try
                {
                    var control = sender as SnapshotMaskControl;
                    control.OnComplete -= SnapshotComplete;

                    IRegionManager region = _containerProvider.Resolve<IRegionManager>();
                    region.Regions["SnapshotRegion"].RemoveAll();

                    var videoInstance = _containerProvider.Resolve<VideoInstance>();
                    string path = string.Empty;

                    var settingInstance = _containerProvider.Resolve<SettingInstance>();
                    if (settingInstance.GetSaveType() == SettingSaveTypeEnum.AlwaysAsk)
                    {
                        using (var folder = new System.Windows.Forms.FolderBrowserDialog())
                        {
                            var result = folder.ShowDialog();
                            if (result == System.Windows.Forms.DialogResult.OK)
                            {
                                if (settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.YYYY_MM_DD)
                                {
                                    path = PathHelper.GetNewPhotoName(folder.SelectedPath, DateTime.Now.ToString("yyyy-MM-dd"));
                                }
                                else
                                {
                                    path = PathHelper.GetNewPhotoName(folder.SelectedPath, settingInstance.GetCurrentSavePrefix());
                                }
                            }
                            else
                            {
                                EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.YYYY_MM_DD)
                        {
                            path = PathHelper.GetNewPhotoName(settingInstance.GetCurrentSavePath(), DateTime.Now.ToString("yyyy-MM-dd"));
                        }
                        else
                        {
                            path = PathHelper.GetNewPhotoName(settingInstance.GetCurrentSavePath(), settingInstance.GetCurrentSavePrefix());
                        }
                    }


                    // IsShow is switched off while the control is captured, then set back to the
                    // value it had, which may be the one FreezeScreen set.
                    var isShow = _birdEyesEx.IsShow;
                    _birdEyesEx.IsShow = false;
                    videoInstance.Capture(_birdEyesEx, path);
                    _birdEyesEx.IsShow = isShow;

                    // On this path, IsCanShot is published before the photo is announced.
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);

                    FileEntity fileEntity = new FileEntity()
                    {
                        Id = Guid.NewGuid(),
                        FilePath = path,
                        Name = Path.GetFileName(path),
                        IsSelected = false,
                        FileType = 1
                    };
                    EventAggregatorExtendHelper.PublishFileEvent(_event, FileActionEnum.Add, FileTypeEnum.Photo, fileEntity);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("Shot Error");
                    LogHelper.LogError(ex);
                    EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);
                }
            });
        }

        private void CuttingImage(object element)
        {
            // Takes the first Image named BgImage under the control, and First throws if there is
            // none. Element must be a Rectangle.
            Image control = _birdEyesEx.GetChildObjects<Image>("BgImage").First();
            var shape = element as System.Windows.Shapes.Rectangle;

            // The rectangle's corners are mapped into the background image's coordinates, so the
            // crop follows the image's zoom and position. The mapping undoes the view's mirror and
            // rotation too, so the corners are put in frame order; the file is mirrored and turned
            // like the view afterwards.
            Point corner = shape.TranslatePoint(new Point(), control);
            Point opposite = shape.TranslatePoint(new Point(shape.Width, shape.Height), control);
            // Min and Max sort the mapped corners, so left is at most right and top is at most
            // bottom even when the mapping swaps them. Example: (300,200) and (100,50) give left
            // 100, right 300, top 50 and bottom 200.
            double left = Math.Min(corner.X, opposite.X), right = Math.Max(corner.X, opposite.X);
            double top = Math.Min(corner.Y, opposite.Y), bottom = Math.Max(corner.Y, opposite.Y);
            Point point = new Point(left, top);
            Point point2 = new Point(right, top);
            Point point3 = new Point(left, bottom);
            Point point4 = new Point(right, bottom);

            // num is the ratio of the image's width to frame width. The image keeps the frame's size
            // (the view scales it), so num is 1 and the points are frame pixels.
            double num = control.ActualWidth / Width;

            // Corners are clamped to the image as laid out, the unit they are in.
            if (point.X < 0) point.X = 0;
            if (point.Y < 0) point.Y = 0;

            // After sorting, the left corners can overflow only below 0 and the right corners only
            // past ActualWidth, and likewise for top and bottom, so only those sides are clamped.
            if (point2.X > control.ActualWidth) point2.X = control.ActualWidth;
            if (point2.Y < 0) point2.Y = 0;

            if (point4.X > control.ActualWidth) point4.X = control.ActualWidth;
            if (point4.Y > control.ActualHeight) point4.Y = control.ActualHeight;

            if (point3.X < 0) point3.X = 0;
            if (point3.Y > control.ActualHeight) point3.Y = control.ActualHeight;

            VideoInstance videoInstance = _containerProvider.Resolve<VideoInstance>();
            // The same temporary path serves as the capture target and as the crop source.
            string tempPath = PathHelper.CreateNewCurrentTempFilePath();
            var tempPathBuffer = new StringBuilder(tempPath);
            // The full frame is first captured with cut type 0. If that capture fails, nothing
            // else happens.
            if (videoInstance.Capture(tempPathBuffer, 0))
            {
                var imageService = _containerProvider.Resolve<ICmImageService>();

                string path = string.Empty;

                var settingInstance = _containerProvider.Resolve<SettingInstance>();
                // The save path is chosen only after the capture succeeds. Cancelling the dialog
                // publishes IsCanShot and returns.
                if (settingInstance.GetSaveType() == SettingSaveTypeEnum.AlwaysAsk)
                {
                    using (var folder = new System.Windows.Forms.FolderBrowserDialog())
                    {
                        var result = folder.ShowDialog();
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {

                            if (settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.YYYY_MM_DD)
                            {
                                path = PathHelper.GetNewPhotoName(folder.SelectedPath, DateTime.Now.ToString("yyyy-MM-dd"));
                            }
                            else
                            {
                                path = PathHelper.GetNewPhotoName(folder.SelectedPath, settingInstance.GetCurrentSavePrefix());
                            }
                        }
                        else
                        {
                            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.IsCanShot);
                            return;
                        }
                    }
                }
                else
                {
                    if (settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.YYYY_MM_DD)
                    {
                        path = PathHelper.GetNewPhotoName(settingInstance.GetCurrentSavePath(), DateTime.Now.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        path = PathHelper.GetNewPhotoName(settingInstance.GetCurrentSavePath(), settingInstance.GetCurrentSavePrefix());
                    }
                }


                // position holds x,y for the top-left, top-right, bottom-left and bottom-right
                // corners, each divided by num and truncated by the cast. Example: with num 1, a
                // corner at (100.7, 50.2) becomes 100 and 50.
                int[] position = new int[8];

                position[0] = (int)(point.X / num);
                position[1] = (int)(point.Y / num);

                position[2] = (int)(point2.X / num);
                position[3] = (int)(point2.Y / num);

                position[4] = (int)(point3.X / num);
                position[5] = (int)(point3.Y / num);

                position[6] = (int)(point4.X / num);
                position[7] = (int)(point4.Y / num);

                // CroppingMulti reads the temporary capture and writes the crop to the chosen
                // path. The flip, with index 1 for mirror only, 0 for flip only and -1 for both,
                // and then the rotation are applied to that output. A failure in either is only
                // logged, and the file is still announced.
                if (imageService.CroppingMulti(tempPath, path, position))
                {
                    if (isMirror == true || isFlip == true)
                    {
                        int index = 0;
                        if (isMirror == true && isFlip == false)
                        {
                            index = 1;
                        }
                        if (isMirror == false && isFlip == true)
                        {
                            index = 0;
                        }
                        if (isMirror == true && isFlip == true)
                        {
                            index = -1;
                        }
                        if (!imageService.FlipImage(path, index))
                        {
                            LogHelper.LogError("翻转图片错误! src：" + path);
                        }
                    }


                    // Rotation uses the stored Angle as it stands, and an Angle of 0 skips it.
                    if (Angle != 0)
                    {
                        if (!imageService.RotateImage(path, Angle))
                        {
                            LogHelper.LogError("旋转图片错误! src:" + path);
                        }
                    }
                    var fileEntity = new FileEntity()
                    {
                        Id = Guid.NewGuid(),
                        FilePath = path,
                        Name = Path.GetFileName(path),
                        IsSelected = false,
                        FileType = 1
                    };
                    EventAggregatorExtendHelper.PublishFileEvent(_event, FileActionEnum.Add, FileTypeEnum.Photo, fileEntity);
                }
            }
        }

        /// <summary>
        /// 变焦
        /// </summary>
        /// <param name="scale"></param>
        private void ScaleChange(double scale)
        {
            // Publishes the scale with the id of the camera VideoInstance reports as current. It
            // runs for the control's ScaleChangeEvent, for OpenSpectrometerControl and inside
            // SetVideoSuccess.
            var param2 = new Dictionary<string, object>()
            {
                { "id",_containerProvider.Resolve<VideoInstance>().GetCurrentInfo().Id },
                { "value",scale}
            };
            EventAggregatorExtendHelper.PublishAdjustmentEvent(_event, AdjustmentEnum.SynchronizeScaleValue, param2);
        }

        /// <summary>
        /// 镜头区域
        /// </summary>
        private void FocusThis()
        {
            // Relays the control's FocusEvent as a FocusThis event. In the other direction, a
            // FocusThis event received in MainView calls the control's FocusThis.
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.FocusThis);
        }

        /// <summary>
        /// Runs on a thread-pool thread, as System.Threading.Timer callbacks do, so RecordTime
        /// changes are raised from there. Example: 75.4 elapsed seconds read 00:01:15. The hh part
        /// shows only the hours component, so 25 hours would read 01.
        /// </summary>
        private void Tick_Time(object state)
        {
            RecordTime = ((Stopwatch)state).Elapsed.ToString("hh\\:mm\\:ss");
            // Elapsed seconds are rounded to the nearest whole number, so this fires only on the
            // tick that lands near the third second. With a 1000 ms period, exactly one tick
            // normally rounds to 3, and CanStopRecord is published once per recording.
            if (Convert.ToInt32(((Stopwatch)state).Elapsed.TotalSeconds) == 3)
            {
                EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.CanStopRecord);
            }
        }

        /// <summary>
        /// 开始录制
        /// </summary>
        private void StartRecord()
        {
            // Picks the folder first: in AlwaysAsk mode the chosen one, where cancelling publishes
            // RestoreRecord and returns; otherwise the current save path.
            string path = string.Empty;
            var settingInstance = _containerProvider.Resolve<SettingInstance>();
            if (settingInstance.GetSaveType() == SettingSaveTypeEnum.AlwaysAsk)
            {
                using (var folder = new System.Windows.Forms.FolderBrowserDialog())
                {
                    var result = folder.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        path = folder.SelectedPath;
                    }
                    else
                    {
                        EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.RestoreRecord);
                        return;
                    }
                }
            }
            else
            {
                path = _settingInstance.GetCurrentSavePath();
            }

            string prefix = "Video";
            // This branch tests the prefix enum value UserSet, while the photo paths elsewhere test
            // YYYY_MM_DD. Either way the name starts with "Video", for example Video_2024-01-31 or
            // Video_<custom prefix>.
            if (_settingInstance.GetSavePrefix() == SettingSavePrefixTypeEnum.UserSet)
            {
                prefix = prefix + "_" + _settingInstance.GetCurrentSavePrefix();
            }
            else
            {
                prefix += $"_{DateTime.Now:yyyy-MM-dd}";
            }

            // GetNewVideoName receives the folder, the prefix and the name of the output format.
            string saveName = PathHelper.GetNewVideoName(path, prefix, _settingInstance.GetOutputFormat().ToString());

            double dpi = DpiHelper.GetDPI();
            
            // The record region is the primary screen size scaled by the factor GetDPI returns,
            // starting at the origin. Example: a screen size of 1280 by 720 with a factor of 1.5
            // gives a 1920 by 1080 region.
            double width = SystemParameters.PrimaryScreenWidth * dpi;
            double height = SystemParameters.PrimaryScreenHeight * dpi;

            LogHelper.LogInfo($"Start Record {saveName} {width}x{height}");

            if (_videoInstance.StartRecord(saveName, new Rect(0, 0, width,height)))
            {
                IsShowRecordTime = true;
                // The timer is started with a zero due time before the stopwatch starts, so the
                // first tick can read 00:00:00. The file name is kept for StopRecord, and a failed
                // start publishes RestoreRecord instead.
                timer.Change(0, 1000);//启动时间更新
                stopwatch.Start();
                tempVideoPath = saveName;
            }
            else
            {
                EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.RestoreRecord);
            }
        }

        /// <summary>
        /// 结束录制
        /// </summary>
        private void StopRecord()
        {
            // The display is stopped and zeroed first. RecordTime is logged before it is reset, so
            // the log keeps the length of the recording.
            IsShowRecordTime = false;
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            stopwatch.Stop();
            stopwatch.Reset();
            LogHelper.LogInfo("Stop Record time" + RecordTime);
            RecordTime = "00:00:00";

            // VideoInstance.StopRecord runs on a worker task. The continuation runs however that
            // task ends: it saves the recording's first frame to a new temporary path, then on the
            // UI thread announces the video with that preview and clears tempVideoPath.
            Task.Factory.StartNew(() =>
            {
                _videoInstance.StopRecord();
            }).ContinueWith(item =>
            {
                string videoPreviewImagePath = FFmpegHelper.GetVideoFirstFrame(tempVideoPath,PathHelper.CreateNewCurrentTempFilePath());

                Application.Current.Dispatcher.Invoke(() =>
                {
                    var fileEntity = new FileEntity()
                    {
                        Id = Guid.NewGuid(),
                        FilePath = tempVideoPath,
                        Name = Path.GetFileName(tempVideoPath),
                        IsSelected = false,
                        FileType = 2,
                        VideoPreviewImagePath = videoPreviewImagePath
                    };
                    
                    EventAggregatorExtendHelper.PublishFileEvent(_event, FileActionEnum.Add, FileTypeEnum.Video, fileEntity);
                    tempVideoPath = String.Empty;
                });
            });
        }
    }
}
