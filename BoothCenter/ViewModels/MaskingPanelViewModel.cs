/*
 * Backs the masking panel with two localized titles and a command that turns a mode name into a
 * MaskingEnum value. The command publishes that mode as a SetMarkingMode event, wrapped in a
 * MaskingEntity under the key "eventmodel". The view model listens on the shared
 * BaseEvent<BaseEntity> and rereads both titles from LanguageInstance when a Language message
 * arrives, as it does once in the constructor.
 */
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BoothCenter.ViewModels
{
    public class MaskingPanelViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;

        private string maskingTitle;
        public string MaskingTitle
        {
            get { return maskingTitle; }
            set { SetProperty(ref maskingTitle, value); }
        }

        private string spotlightTitle;
        public string SpotlightTitle
        {
            get { return spotlightTitle; }
            set { SetProperty(ref spotlightTitle, value); }
        }

        /// <summary>
        /// Takes the name of a MaskingEnum member; the same mode again hides the mask.
        /// </summary>
        public ICommand MaskingCommand { get; set; }

        public MaskingPanelViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            MaskingCommand = new DelegateCommand<object>(SetMasking);
            // Every BaseEntity on the bus reaches ReceiveMsg, but only Language messages change
            // anything here.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        private void SetMasking(object parameter)
        {
            // Enum.Parse is case-sensitive here and also accepts a numeric string such as "1". A
            // null parameter throws on ToString, and an unknown name throws ArgumentException, so
            // the view must pass an exact member name.
            var mode = (MaskingEnum)Enum.Parse(typeof(MaskingEnum), parameter.ToString());
            _event.PublishEvent(EventEnum.SetMarkingMode, new Dictionary<string, object> { { "eventmodel", new MaskingEntity { MaskingAction = mode } } });
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            if (entity.Action == ActionEnum.Language) LoadLanguage();
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            MaskingTitle = _language.Read("CenterToolsBar_MaskingToolsPanel_MaskingTitle");
            SpotlightTitle = _language.Read("CenterToolsBar_MaskingToolsPanel_SpotlightTitle");
        }
    }
}
