/*
 * Holds the highlighter's thickness, opacity and colour. Each setter stores the value in the
 * ToolsInstance and publishes it on the event aggregator. The defaults of 15, 5 and yellow are
 * only field values, and nothing is pushed until a setter runs. Labels load at construction and
 * reload on language messages.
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
    public class HighlighterPenViewModel : BindableBase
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

        private string opacity;
        public string Opacity
        {
            get { return opacity; }
            set { SetProperty(ref opacity, value); }
        }

        private double thicknessValue = 15;
        public double ThicknessValue
        {
            get { return thicknessValue; }
            set
            {
                SetProperty(ref thicknessValue, value);
                // The cast truncates, so 14.8 becomes 14. The ToolsInstance call names the
                // highlighter, while the event carries only the size.
                _containerProvider.Resolve<ToolsInstance>().SetPenSize(DrawTypeEnum.HighlighterPen, (int)value);
                _event.PublishEvent(EventEnum.SetPenSize, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Size = (int)value } } });
            }
        }

        /// <summary>
        /// 0 to 10; the drawing surface takes a tenth of it as the pen's opacity.
        /// </summary>
        private double opacityValue = 5;
        public double OpacityValue
        {
            get { return opacityValue; }
            set
            {
                SetProperty(ref opacityValue, value);
                // The 0 to 10 value is passed unscaled to both receivers; with the default 5, the
                // surface would use 0.5.
                _containerProvider.Resolve<ToolsInstance>().SetOpacity(value);
                _event.PublishEvent(EventEnum.SetPenOpacity, new Dictionary<string, object> { { "eventmodel", new DrawEntity { DrawOpacity = value } } });
            }
        }

        private Brush currentBrush = Brushes.Yellow;
        public Brush CurrentBrush
        {
            get { return currentBrush; }
            set
            {
                SetProperty(ref currentBrush, value);
                // A brush that is not a SolidColorBrush becomes null in both the ToolsInstance
                // call and the event.
                _containerProvider.Resolve<ToolsInstance>().SetPenColor(DrawTypeEnum.HighlighterPen, value as SolidColorBrush);
                _event.PublishEvent(EventEnum.SetPenColor, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Brush = value as SolidColorBrush } } });
            }
        }

        public HighlighterPenViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            // Only language messages are handled here.
            if (entity.Action == ActionEnum.Language) LoadLanguage();
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_PenToolsPanel_HighlighterPen");
            Thickness = _language.Read("CenterToolsBar_PenToolsPanel_Thickness");
            Opacity = _language.Read("CenterToolsBar_PenToolsPanel_Opacity");
        }
    }
}
