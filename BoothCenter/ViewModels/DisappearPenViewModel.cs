/*
 * Holds the disappearing pen's thickness, fade time and colour. Each setter stores the new value
 * in the ToolsInstance and publishes it on the event aggregator. The field defaults of 5, 3
 * seconds and magenta are only initial values: nothing is pushed until a setter runs. Labels load
 * at construction and reload on language messages.
 */
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System.Collections.Generic;
using System.Windows.Media;

namespace BoothCenter.ViewModels
{
    public class DisappearPenViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string thickness;
        public string Thickness
        {
            get { return thickness; }
            set { SetProperty(ref thickness, value); }
        }

        private string disappearingTime;
        public string DisappearingTime
        {
            get { return disappearingTime; }
            set { SetProperty(ref disappearingTime, value); }
        }

        private string seconds;
        public string Seconds
        {
            get { return seconds; }
            set { SetProperty(ref seconds, value); }
        }

        private double thicknessValue = 5;
        public double ThicknessValue
        {
            get { return thicknessValue; }
            set
            {
                SetProperty(ref thicknessValue, value);
                // The cast truncates, so 4.7 becomes 4. The ToolsInstance call names the pen,
                // while the published DrawEntity carries only the size.
                _containerProvider.Resolve<ToolsInstance>().SetPenSize(DrawTypeEnum.DisappearPen, (int)value);
                _event.PublishEvent(EventEnum.SetPenSize, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Size = (int)value } } });
            }
        }

        /// <summary>
        /// Seconds before a stroke fades; the drawing surface takes milliseconds.
        /// </summary>
        private double timeValue = 3;
        public double TimeValue
        {
            get { return timeValue; }
            set
            {
                SetProperty(ref timeValue, value);
                // Both receivers get the same milliseconds: 2.5 becomes 2500. The cast truncates,
                // so anything under 0.001 becomes 0.
                _containerProvider.Resolve<ToolsInstance>().SetDisTime((int)(value * 1000));
                _event.PublishEvent(EventEnum.SetPenDisTime, new Dictionary<string, object> { { "eventmodel", new DrawEntity { DisTime = (int)(value * 1000) } } });
            }
        }

        private Brush currentBrush = Brushes.Magenta;
        public Brush CurrentBrush
        {
            get { return currentBrush; }
            set
            {
                SetProperty(ref currentBrush, value);
                // A brush that is not a SolidColorBrush becomes null in both the ToolsInstance
                // call and the event.
                _containerProvider.Resolve<ToolsInstance>().SetPenColor(DrawTypeEnum.DisappearPen, value as SolidColorBrush);
                _event.PublishEvent(EventEnum.SetPenColor, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Brush = value as SolidColorBrush } } });
            }
        }

        public DisappearPenViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // Only language messages are acted on; pen settings are never read back from the bus.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            if (entity.Action == ActionEnum.Language) LoadLanguage();
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_PenToolsPanel_DisappearPen");
            Thickness = _language.Read("CenterToolsBar_PenToolsPanel_Thickness");
            DisappearingTime = _language.Read("CenterToolsBar_PenToolsPanel_DisappearingTime");
            Seconds = _language.Read("CenterToolsBar_PenToolsPanel_Seconds");
        }
    }
}
