/*
 * Drives the centre tool bar. It keeps the tool panels' open flags so that ShowPanel leaves at
 * most one open, records the chosen drawing tool in the ToolsInstance, and announces the tool on
 * the event aggregator. Each tool command calls ShowPanel first and SelectTool second, and the
 * pen's type comes from the Pens array at PenIndex. Incoming BaseEvent messages refresh the
 * labels, relay the touch panel's Freeze key, and update whether undo and auto focus are enabled.
 * isFrozen is kept locally: it flips on each toggle and is cleared when a DeviceModel event
 * arrives.
 */
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System.Collections.Generic;
using System.Windows.Input;

namespace BoothCenter.ViewModels
{
    /// <summary>
    /// The centre tool bar: picks the drawing tool, opens the tool panels and sends undo, freeze
    /// and auto focus to the video screen.
    /// </summary>
    public class BoothCenterMenuViewModel : BindableBase
    {
        /// <summary>The pen of each tab of the pen panel, in tab order.</summary>
        private static readonly DrawTypeEnum[] Pens = { DrawTypeEnum.SmoothPen, DrawTypeEnum.HighlighterPen, DrawTypeEnum.DisappearPen, DrawTypeEnum.Rectangle };

        IEventAggregator _event;
        IContainerProvider _containerProvider;
        /// <summary>
        /// Nothing here reads the screen's real freeze state, so this flag follows only the toggles
        /// sent from this class and the reset on DeviceModel.
        /// </summary>
        private bool isFrozen;

        #region Labels
        private string select;
        public string Select
        {
            get { return select; }
            set { SetProperty(ref select, value); }
        }

        private string annotation;
        public string Annotation
        {
            get { return annotation; }
            set { SetProperty(ref annotation, value); }
        }

        private string eraser;
        public string Eraser
        {
            get { return eraser; }
            set { SetProperty(ref eraser, value); }
        }

        private string textTool;
        public string TextTool
        {
            get { return textTool; }
            set { SetProperty(ref textTool, value); }
        }

        private string filters;
        public string Filters
        {
            get { return filters; }
            set { SetProperty(ref filters, value); }
        }

        private string masking;
        public string Masking
        {
            get { return masking; }
            set { SetProperty(ref masking, value); }
        }

        private string adjustment;
        public string Adjustment
        {
            get { return adjustment; }
            set { SetProperty(ref adjustment, value); }
        }

        private string capture;
        public string Capture
        {
            get { return capture; }
            set { SetProperty(ref capture, value); }
        }

        private string record;
        public string Record
        {
            get { return record; }
            set { SetProperty(ref record, value); }
        }

        private string undo;
        public string Undo
        {
            get { return undo; }
            set { SetProperty(ref undo, value); }
        }

        private string freeze;
        public string Freeze
        {
            get { return freeze; }
            set { SetProperty(ref freeze, value); }
        }

        private string autofocus;
        public string Autofocus
        {
            get { return autofocus; }
            set { SetProperty(ref autofocus, value); }
        }
        #endregion

        #region Panels
        private bool isPenOpen;
        public bool IsPenOpen
        {
            get { return isPenOpen; }
            set { SetProperty(ref isPenOpen, value); }
        }

        private bool isEraserOpen;
        public bool IsEraserOpen
        {
            get { return isEraserOpen; }
            set { SetProperty(ref isEraserOpen, value); }
        }

        private bool isFiltersOpen;
        public bool IsFiltersOpen
        {
            get { return isFiltersOpen; }
            set { SetProperty(ref isFiltersOpen, value); }
        }

        private bool isMaskingOpen;
        public bool IsMaskingOpen
        {
            get { return isMaskingOpen; }
            set { SetProperty(ref isMaskingOpen, value); }
        }

        private bool isAdjustmentOpen;
        public bool IsAdjustmentOpen
        {
            get { return isAdjustmentOpen; }
            set { SetProperty(ref isAdjustmentOpen, value); }
        }

        private bool isCaptureOpen;
        public bool IsCaptureOpen
        {
            get { return isCaptureOpen; }
            set { SetProperty(ref isCaptureOpen, value); }
        }

        private bool isRecordOpen;
        public bool IsRecordOpen
        {
            get { return isRecordOpen; }
            set { SetProperty(ref isRecordOpen, value); }
        }
        #endregion

        private int penIndex;
        /// <summary>
        /// The selected tab of the pen panel; choosing a tab selects its pen.
        /// </summary>
        public int PenIndex
        {
            get { return penIndex; }
            set
            {
                SetProperty(ref penIndex, value);
                // A tab change made while the panel is closed is only stored, and PenCommand uses
                // it the next time it runs. With the panel open, choosing tab 2 selects
                // DisappearPen at once. An index outside 0 to 3 throws IndexOutOfRangeException.
                if (IsPenOpen) SelectTool(Pens[value]);
            }
        }

        private bool isCanUndo;
        public bool IsCanUndo
        {
            get { return isCanUndo; }
            set { SetProperty(ref isCanUndo, value); }
        }

        private bool isCanAutoFocus;
        public bool IsCanAutoFocus
        {
            get { return isCanAutoFocus; }
            set { SetProperty(ref isCanAutoFocus, value); }
        }

        public ICommand MoveCommand { get; set; }
        public ICommand PenCommand { get; set; }
        public ICommand EraserCommand { get; set; }
        public ICommand TextCommand { get; set; }
        /// <summary>Takes the name of the panel's property, such as IsFiltersOpen.</summary>
        public ICommand PanelCommand { get; set; }
        public ICommand UndoCommand { get; set; }
        public ICommand FreezeCommand { get; set; }
        public ICommand AutoFocusCommand { get; set; }

        public BoothCenterMenuViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // Passing null matches no panel name, so every panel closes before the lasso is
            // selected.
            MoveCommand = new DelegateCommand(() => { ShowPanel(null); SelectTool(DrawTypeEnum.Lasso); });
            // ShowPanel toggles the pen panel, but SelectTool runs even when the click closes it,
            // so the pen stays the active tool after closing.
            PenCommand = new DelegateCommand(() => { ShowPanel(nameof(IsPenOpen)); SelectTool(Pens[PenIndex]); });
            EraserCommand = new DelegateCommand(() => { ShowPanel(nameof(IsEraserOpen)); SelectTool(DrawTypeEnum.Eraser); });
            TextCommand = new DelegateCommand(() => { ShowPanel(null); SelectTool(DrawTypeEnum.Text); });
            // A name that matches no property closes every panel, just as null does.
            PanelCommand = new DelegateCommand<object>(name => ShowPanel(name.ToString()));
            UndoCommand = new DelegateCommand(() => _event.PublishEvent(EventEnum.Undo));
            FreezeCommand = new DelegateCommand(ToggleFreeze);
            AutoFocusCommand = new DelegateCommand(() => _event.PublishEvent(EventEnum.AutoFocus));
            // Subscribed before the labels load, so a language change arriving later is picked up
            // by ReceiveMsg.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        /// <summary>
        /// Opens the named panel, or closes it when it is open; the other panels close.
        /// </summary>
        private void ShowPanel(string name)
        {
            // Each line reads its own flag before overwriting it, so the order of these lines does
            // not matter. With the pen panel open, "IsFiltersOpen" gives IsPenOpen = false and
            // IsFiltersOpen = true && !false = true. Sending the same name again gives true &&
            // !true = false, which closes all panels.
            IsPenOpen = name == nameof(IsPenOpen) && !IsPenOpen;
            IsEraserOpen = name == nameof(IsEraserOpen) && !IsEraserOpen;
            IsFiltersOpen = name == nameof(IsFiltersOpen) && !IsFiltersOpen;
            IsMaskingOpen = name == nameof(IsMaskingOpen) && !IsMaskingOpen;
            IsAdjustmentOpen = name == nameof(IsAdjustmentOpen) && !IsAdjustmentOpen;
            IsCaptureOpen = name == nameof(IsCaptureOpen) && !IsCaptureOpen;
            IsRecordOpen = name == nameof(IsRecordOpen) && !IsRecordOpen;
        }

        private void SelectTool(DrawTypeEnum type)
        {
            // The tool is stored in the shared ToolsInstance first, and then the SetDraw event
            // carries the same type as an int inside a DrawEntity under "eventmodel".
            _containerProvider.Resolve<ToolsInstance>().SetDraw(type);
            _event.PublishEvent(EventEnum.SetDraw, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Type = (int)type } } });
        }

        /// <summary>
        /// Stops the picture, or lets it run again (value 1 freezes, 0 lets it run).
        /// </summary>
        private void ToggleFreeze()
        {
            isFrozen = !isFrozen;
            // Starting unfrozen, the first call sends 1 and the second sends 0.
            _event.PublishEvent(EventEnum.SetFreeze, new Dictionary<string, object> { { "value", isFrozen ? 1 : 0 } });
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                case ActionEnum.SetCH9323Data:
                    // The touch panel's Freeze key toggles as the Freeze button does.
                    if ((entity.Entity as ReceiveEntity).ReceiveTypeEnum == ReceiveTypeEnum.Freeze) ToggleFreeze();
                    break;
                case ActionEnum.Event:
                    var eventEntity = entity.Entity as EventEntity;
                    switch (eventEntity.EventAction)
                    {
                        case EventEnum.IsCanUndo:
                            // A missing or non-UndoEntity model compares as not true, which
                            // disables undo.
                            IsCanUndo = (eventEntity.EventModel as UndoEntity)?.IsCanUndo == true;
                            break;
                        case EventEnum.IsCanAutoFocus:
                            // Only the exact value 1 enables auto focus; any other value disables
                            // it.
                            IsCanAutoFocus = eventEntity.Value == 1;
                            break;
                        case EventEnum.DeviceModel:
                            // Opening a camera lets its picture run.
                            isFrozen = false;
                            break;
                    }
                    break;
            }
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Select = _language.Read("CenterToolsBar_Select");
            Annotation = _language.Read("CenterToolsBar_Annotation");
            Eraser = _language.Read("CenterToolsBar_Eraser");
            TextTool = _language.Read("CenterToolsBar_TextTool");
            // Filters reads its label from a key outside the CenterToolsBar_ set.
            Filters = _language.Read("Key_VideoFilter");
            Masking = _language.Read("CenterToolsBar_Masking");
            Adjustment = _language.Read("CenterToolsBar_Adjustment");
            Capture = _language.Read("CenterToolsBar_Capture");
            Record = _language.Read("CenterToolsBar_Record");
            Undo = _language.Read("CenterToolsBar_Undo");
            Freeze = _language.Read("CenterToolsBar_Freeze");
            Autofocus = _language.Read("CenterToolsBar_Autofocus");
        }
    }
}
