/*
 * Sets the eraser's size and mode. Each change is stored in the ToolsInstance and published on the
 * event aggregator for the drawing surface. Labels load at construction and reload on language
 * messages.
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
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BoothCenter.ViewModels
{
    public class EraserPanelViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string pointEraser;
        public string PointEraser
        {
            get { return pointEraser; }
            set { SetProperty(ref pointEraser, value); }
        }

        private string selectEraser;
        public string SelectEraser
        {
            get { return selectEraser; }
            set { SetProperty(ref selectEraser, value); }
        }

        private string clearAll;
        public string ClearAll
        {
            get { return clearAll; }
            set { SetProperty(ref clearAll, value); }
        }

        /// <summary>
        /// The default of 5 is only the field's value and is not pushed until the setter runs.
        /// </summary>
        private double eraserSize = 5;
        public double EraserSize
        {
            get { return eraserSize; }
            set
            {
                SetProperty(ref eraserSize, value);
                // The cast truncates, so 5.9 sends 5 to both the ToolsInstance and the event.
                _containerProvider.Resolve<ToolsInstance>().SetEraserSize((int)value);
                _event.PublishEvent(EventEnum.SetEraserSize, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Size = (int)value } } });
            }
        }

        /// <summary>
        /// Takes the name of an EraserTypeEnum member: PointEraser, LassoEraser or ClearAll.
        /// </summary>
        public ICommand EraserTypeCommand { get; set; }

        public EraserPanelViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            EraserTypeCommand = new DelegateCommand<object>(SetEraserType);
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        private void SetEraserType(object parameter)
        {
            // An unknown name makes Enum.Parse throw ArgumentException before anything is stored.
            // "ClearAll" takes the same path as a mode choice and goes out as a SetEraserMode
            // event whose Type is the enum's int.
            var type = (EraserTypeEnum)Enum.Parse(typeof(EraserTypeEnum), parameter.ToString());
            _containerProvider.Resolve<ToolsInstance>().SetEraserType(type);
            _event.PublishEvent(EventEnum.SetEraserMode, new Dictionary<string, object> { { "eventmodel", new DrawEntity { Type = (int)type } } });
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            // Only language messages are handled; the eraser settings are not synchronised from
            // other panels.
            if (entity.Action == ActionEnum.Language) LoadLanguage();
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_EraserToolsPanel_Title");
            PointEraser = _language.Read("CenterToolsBar_EraserToolsPanel_PointEraser");
            SelectEraser = _language.Read("CenterToolsBar_EraserToolsPanel_SelectEraser");
            ClearAll = _language.Read("CenterToolsBar_EraserToolsPanel_ClearAll");
        }
    }
}
