/*
 * Binds the adjustment panel's labels, zoom slider and four camera sliders, and turns their
 * changes into screen messages or camera writes. Picture changes such as zoom, angle, mirror, flip
 * and fill go out as adjustment events on the shared event aggregator. The camera sliders instead
 * write VideoProcAmp values straight to the current device through the VideoInstance resolved at
 * construction. ReceiveMsg keeps the panel in step with the rest of the program: it reloads labels
 * on a language change, rereads the sliders when the video changes, takes zoom and angle from the
 * screen, and lets the touch panel's keys drive zoom and rotation.
 */
using CmCaptureService.Enum.DeviceUVCEnum;
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Entity;
using Services.Instances;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BoothCenter.ViewModels
{
    /// <summary>
    /// The picture adjustments: mirror, flip, rotation, zoom, fit and fill and reset go to the
    /// video screen; auto focus, brightness, contrast, saturation and white balance to the camera.
    /// </summary>
    public class AdjustmentPanelViewModel : BindableBase
    {
        /// <summary>The zoom slider's range, and the step of a touch-panel zoom key.</summary>
        private const double MinZoom = 1, MaxZoom = 8, ZoomStep = 1;

        /// <summary>
        /// Used to publish adjustment events and to subscribe to the shared BaseEvent stream.
        /// </summary>
        IEventAggregator _event;
        IContainerProvider _containerProvider;
        /// <summary>
        /// Resolved once in the constructor; every camera read and write afterwards goes through
        /// this instance.
        /// </summary>
        VideoInstance _videoInstance;
        /// <summary>
        /// Last known angle in degrees; RotateView adds to it, and incoming SetAngle messages
        /// overwrite it.
        /// </summary>
        private double angle;

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string auto;
        public string Auto
        {
            get { return auto; }
            set { SetProperty(ref auto, value); }
        }

        private string brightness;
        public string Brightness
        {
            get { return brightness; }
            set { SetProperty(ref brightness, value); }
        }

        private string contrast;
        public string Contrast
        {
            get { return contrast; }
            set { SetProperty(ref contrast, value); }
        }

        private string saturation;
        public string Saturation
        {
            get { return saturation; }
            set { SetProperty(ref saturation, value); }
        }

        private string whiteBalance;
        public string WhiteBalance
        {
            get { return whiteBalance; }
            set { SetProperty(ref whiteBalance, value); }
        }

        private string flipAndMirror;
        public string FlipAndMirror
        {
            get { return flipAndMirror; }
            set { SetProperty(ref flipAndMirror, value); }
        }

        private string rotate;
        public string Rotate
        {
            get { return rotate; }
            set { SetProperty(ref rotate, value); }
        }

        private string zoom;
        public string Zoom
        {
            get { return zoom; }
            set { SetProperty(ref zoom, value); }
        }

        private string defaultText;
        public string Default
        {
            get { return defaultText; }
            set { SetProperty(ref defaultText, value); }
        }

        /// <summary>
        /// Starts at MinZoom, matching the slider's lowest position.
        /// </summary>
        private double zoomValue = 1;
        public double ZoomValue
        {
            get { return zoomValue; }
            set
            {
                SetProperty(ref zoomValue, value);
                // The event goes out on every assignment, because SetProperty's result is not
                // checked. A touch-panel key pressed at the limit therefore still resends the
                // zoom, for example 8 stays 8 and is sent again.
                _event.PublishAdjustmentEvent(AdjustmentEnum.SetZoom, new Dictionary<string, object> { { "value", value } });
            }
        }

        private int brightnessValue;
        public int BrightnessValue
        {
            get { return brightnessValue; }
            // Each assignment through the property writes to the camera; nothing here clamps the
            // value before SetParameter sends it.
            set { SetProperty(ref brightnessValue, value); SetParameter(UVCParameterEnum.Brightness, value); }
        }

        private int contrastValue;
        public int ContrastValue
        {
            get { return contrastValue; }
            set { SetProperty(ref contrastValue, value); SetParameter(UVCParameterEnum.Contrast, value); }
        }

        private int saturationValue;
        public int SaturationValue
        {
            get { return saturationValue; }
            set { SetProperty(ref saturationValue, value); SetParameter(UVCParameterEnum.Saturation, value); }
        }

        private int whiteBalanceValue;
        public int WhiteBalanceValue
        {
            get { return whiteBalanceValue; }
            set { SetProperty(ref whiteBalanceValue, value); SetParameter(UVCParameterEnum.White_Balance, value); }
        }

        /// <summary>
        /// Takes the name of an AdjustmentEnum member: Mirror, Flip, FullScale (fill), Minimize
        /// (fit) or DefaultParameter.
        /// </summary>
        public ICommand AdjustCommand { get; set; }
        public ICommand RotateCommand { get; set; }
        public ICommand AutoCommand { get; set; }

        public AdjustmentPanelViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            AdjustCommand = new DelegateCommand<object>(Adjust);
            RotateCommand = new DelegateCommand(RotateView);
            AutoCommand = new DelegateCommand(() => _event.PublishEvent(EventEnum.AutoFocus));
            // The subscription is made first, then the labels and camera values are read once; all
            // later refreshes arrive through ReceiveMsg.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
            LoadParameters();
        }

        private void Adjust(object parameter)
        {
            // The parameter's text must match an AdjustmentEnum name exactly: an unknown name
            // makes Enum.Parse throw ArgumentException, and a null parameter throws on ToString.
            // These actions need no payload, so null is sent.
            _event.PublishAdjustmentEvent((AdjustmentEnum)Enum.Parse(typeof(AdjustmentEnum), parameter.ToString()), null);
        }

        /// <summary>
        /// Turns the picture a quarter clockwise.
        /// </summary>
        private void RotateView()
        {
            // The modulo keeps a run of turns in one cycle: 270 + 90 = 360 becomes 0. If the
            // screen last reported 45, the next turn gives 135.
            angle = (angle + 90) % 360;
            // The angle travels as a double under the "value" key, the same key SetZoom uses.
            _event.PublishAdjustmentEvent(AdjustmentEnum.SetAngle, new Dictionary<string, object> { { "value", angle } });
        }

        private void SetParameter(UVCParameterEnum parameter, int value)
        {
            int index = _videoInstance.GetCurrentInfo().Index;
            // A negative index means no camera is current, so nothing is written even though the
            // slider has already taken the new value.
            if (index < 0) return;
            // Para1 picks the VideoProcAmp property group and Para2 the property inside it. The
            // Manual flag sets the value directly instead of leaving the property to the camera's
            // automatic control.
            _videoInstance.SetVideoParameter(new VideoParameterEntity
            {
                DeviceIndex = index,
                Para1 = (int)UVCParameterTypeEnum.VideoProcAmp_Property,
                Para2 = (int)parameter,
                Lvalue = value,
                Flag = (int)UVCFlagTypeEnum.Manual
            });
        }

        /// <summary>
        /// Shows the current camera's values, without writing them back.
        /// </summary>
        private void LoadParameters()
        {
            int index = _videoInstance.GetCurrentInfo().Index;
            // With no current camera the sliders keep whatever values they showed before.
            if (index < 0) return;
            // SetProperty on the field with the property's name raises the binding update but
            // skips the public setter, so its SetParameter call never runs.
            SetProperty(ref brightnessValue, Read(index, UVCParameterEnum.Brightness), nameof(BrightnessValue));
            SetProperty(ref contrastValue, Read(index, UVCParameterEnum.Contrast), nameof(ContrastValue));
            SetProperty(ref saturationValue, Read(index, UVCParameterEnum.Saturation), nameof(SaturationValue));
            SetProperty(ref whiteBalanceValue, Read(index, UVCParameterEnum.White_Balance), nameof(WhiteBalanceValue));
        }

        private int Read(int index, UVCParameterEnum parameter)
        {
            // When the device returns no entity, the null-conditional chain yields 0 and the
            // slider shows 0.
            return _videoInstance.GetVideoParameter(index, (int)UVCParameterTypeEnum.VideoProcAmp_Property, (int)parameter)?.Lvalue ?? 0;
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            // Actions not listed here are ignored.
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                case ActionEnum.Video:
                    LoadParameters();
                    break;
                case ActionEnum.Adjustment:
                    // The screen's own zoom (wheel, fit) is shown without being sent back. The angle
                    // the screen is set to, also on a camera open or change, is where a turn starts.
                    var adjustment = entity.Entity as AdjustmentEntity;
                    // Adjustment actions other than these two are ignored here.
                    if (adjustment.AdjustmentAction == AdjustmentEnum.SynchronizeScaleValue)
                        SetProperty(ref zoomValue, adjustment.Value, nameof(ZoomValue));
                    else if (adjustment.AdjustmentAction == AdjustmentEnum.SetAngle)
                        angle = adjustment.Value;
                    break;
                case ActionEnum.SetCH9323Data:
                    // The touch panel's keys step the zoom within the slider's range and turn the
                    // picture as the rotate button does.
                    switch ((entity.Entity as ReceiveEntity).ReceiveTypeEnum)
                    {
                        case ReceiveTypeEnum.ZoomIn:
                            // Assigning through the property publishes SetZoom. Stepping is
                            // clamped, so from 7.5 one step gives 8.5, which Math.Min cuts to 8.
                            ZoomValue = Math.Min(MaxZoom, ZoomValue + ZoomStep);
                            break;
                        case ReceiveTypeEnum.ZoomOut:
                            // From 1.5 one step down gives 0.5, which Math.Max raises to 1.
                            ZoomValue = Math.Max(MinZoom, ZoomValue - ZoomStep);
                            break;
                        case ReceiveTypeEnum.Angle:
                            RotateView();
                            break;
                    }
                    break;
            }
        }

        void LoadLanguage()
        {
            // The language source is resolved again on each call. Because the labels are assigned
            // through their properties, the view refreshes after a language switch.
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Title");
            Auto = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Auto");
            Brightness = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Brightness");
            Contrast = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Contrast");
            Saturation = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Saturation");
            WhiteBalance = _language.Read("CenterToolsBar_AdjustmentToolsPanel_WhiteBalance");
            FlipAndMirror = _language.Read("CenterToolsBar_AdjustmentToolsPanel_FlipAndMirror");
            Rotate = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Rotate");
            Zoom = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Zoom");
            Default = _language.Read("CenterToolsBar_AdjustmentToolsPanel_Default");
        }
    }
}
