/*
 * Holds the smooth pen panel's state: localized labels, pen thickness and pen brush. Setting the
 * thickness or the brush stores the value first. It then hands the value to the ToolsInstance
 * resolved from the container for the SmoothPen draw type. Finally it publishes an Event-action
 * message on the shared BaseEvent. The constructor subscribes to that event only to reload the
 * labels when a Language action arrives.
 */
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Languages;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System.Windows.Media;

namespace BoothCenter.ViewModels
{
    public class SmoothPenViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;
        private string title;

        public string Title
        {
            get { return title; }
            set {
                SetProperty(ref title, value);
            }
        }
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
        /// Assigned directly rather than through the setter, so ToolsInstance does not get this 5
        /// until the property is set.
        /// </summary>
        private double thicknessValue = 5;

        public double ThicknessValue
        {
            get { return thicknessValue; }
            set
            {
                SetProperty(ref thicknessValue, value);
                // The cast drops the fraction, so 3.9 is sent as 3, and the message below carries
                // the same value.
                _containerProvider.Resolve<ToolsInstance>().SetPenSize(DrawTypeEnum.SmoothPen, (int)value);
                _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
                {
                    Action = ActionEnum.Event,
                    Message = "Set Pen Size",
                    Entity = new EventEntity()
                    {
                        EventAction = EventEnum.SetPenSize,
                        EventModel = new DrawEntity()
                        {
                            Size=(int)ThicknessValue
                        }
                    }
                });
                
            }
        }

        /// <summary>
        /// This red default is only stored; it is not pushed to ToolsInstance or published until
        /// the setter runs.
        /// </summary>
        private Brush currentBrush=Brushes.Red;

        public Brush CurrentBrush
        {
            get { return currentBrush; }
            set {
                SetProperty(ref currentBrush, value);
                // The as cast gives null for any non-solid brush, and that null is passed on here
                // and in the message.
                _containerProvider.Resolve<ToolsInstance>().SetPenColor(DrawTypeEnum.SmoothPen, CurrentBrush as SolidColorBrush);
                _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
                {
                    Action = ActionEnum.Event,
                    Message = "Set Pen Color",
                    Entity = new EventEntity()
                    {
                        EventAction = EventEnum.SetPenColor,
                        EventModel = new DrawEntity()
                        {
                            Brush = CurrentBrush as SolidColorBrush
                        }
                    }
                });
                
            }
        }

        public SmoothPenViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // The subscription also delivers this view model's own size and color messages, which
            // ReceiveMsg ignores.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }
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
        /// Runs at construction and on every Language message; the setters raise change
        /// notifications, so bound labels update.
        /// </summary>
        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_PenToolsPanel_SmoothPen");
            Thickness = _language.Read("CenterToolsBar_PenToolsPanel_Thickness");
        }
    }
}
