/*
 * Holds the rectangle tool panel's state: localized labels, pen thickness, brush and border type.
 * The setters for thickness, brush and border type each store the value through SetProperty. Each
 * then pushes it into the ToolsInstance resolved from the container for the Rectangle draw type.
 * Each then publishes an Event-action message on the shared BaseEvent so other subscribers can
 * follow. The constructor subscribes to that same event and reloads the label strings whenever a
 * Language action arrives.
 */
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Languages;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System;
using System.Windows.Media;

namespace BoothCenter.ViewModels
{
    public class RectangleToolViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;
        private string title;

        private string thickness;

        public string Thickness
        {
            get
            {
                return thickness;
            }
            set
            {
                SetProperty(ref thickness, value);
            }
        }

        /// <summary>
        /// The field initializer bypasses the setter, so this starting 5 is not sent to
        /// ToolsInstance or published until the property is first set.
        /// </summary>
        private double thicknessValue = 5;

        public double ThicknessValue
        {
            get { return thicknessValue; }
            set
            {
                SetProperty(ref thicknessValue, value);
                // The cast truncates toward zero, so a slider value of 5.7 becomes 5; the
                // published Size below uses the same truncated number.
                _containerProvider.Resolve<ToolsInstance>().SetPenSize(DrawTypeEnum.Rectangle, (int)value);
                _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
                {
                    Action = ActionEnum.Event,
                    Message = "Set Pen Size",
                    Entity = new EventEntity()
                    {
                        EventAction = EventEnum.SetPenSize,
                        EventModel = new DrawEntity()
                        {
                            Size = (int)ThicknessValue
                        }
                    }
                });

            }
        }


       
        /// <summary>
        /// Like the thickness, this default black is only stored here; nothing is pushed or
        /// published until the setter runs.
        /// </summary>
        private Brush selectedBrush = Brushes.Black;

        public Brush SelectedBrush
        {
            get { return selectedBrush; }
            set {
                SetProperty(ref selectedBrush, value);
                // The as cast gives null for any brush that is not a SolidColorBrush, and that
                // null is what both ToolsInstance and the message receive.
                _containerProvider.Resolve<ToolsInstance>().SetPenColor(DrawTypeEnum.Rectangle, SelectedBrush as SolidColorBrush);
                _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
                {
                    Action = ActionEnum.Event,
                    Message = "Set Rect Color",
                    Entity = new EventEntity()
                    {
                        EventAction = EventEnum.SetPenColor,
                        EventModel = new DrawEntity()
                        {
                            Brush = SelectedBrush as SolidColorBrush
                        }
                    }
                });
            }
        }

        private string lineStyle;

        public string LineStyle
        {
            get
            {
                return lineStyle;
            }
            set
            {
                SetProperty(ref lineStyle, value);
            }
        }
        /// <summary>
        /// Holds the numeric border type, starting at 0.
        /// </summary>
        private int selectedValue = 0;

        public int SelectedValue
        {
            get
            {
                return selectedValue;
            }
            set
            {
                SetProperty(ref selectedValue, value);
                // Enum.Parse accepts the digit string, so a SelectedValue of 1 becomes the
                // RectBorderTypeEnum member whose value is 1.
                _containerProvider.Resolve<ToolsInstance>().SetRectType((RectBorderTypeEnum)Enum.Parse(typeof(RectBorderTypeEnum), value.ToString()));
                _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity()
                {
                    Action = ActionEnum.Event,
                    Message = "Set Rect Mode",
                    Entity = new EventEntity()
                    {
                        EventAction = EventEnum.SetRectMode,
                        EventModel = new DrawEntity()
                        {
                            Type = SelectedValue
                        }
                    }
                });
            }
        }

        public RectangleToolViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // Subscribing before LoadLanguage means this view model also receives its own
            // published Event messages, which ReceiveMsg passes to the default branch.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        public string Title
        {
            get { return title; }
            set
            {
                SetProperty(ref title, value);
            }
        }

        /// <summary>
        /// Only Language actions are handled; every other action, including the pen messages
        /// published above, is ignored.
        /// </summary>
        private void ReceiveMsg(BaseEntity entity)
        {
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each assignment goes through SetProperty, so bound labels refresh when a language change
        /// re-reads these keys.
        /// </summary>
        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_PenToolsPanel_RectanglePen");
            Thickness = _language.Read("CenterToolsBar_PenToolsPanel_Thickness");
            LineStyle = _language.Read("CenterToolsBar_PenToolsPanel_LineStyle");
        }
    }
}
