/*
 * Provides the settings window's localized labels and its drag, close and restore-defaults
 * commands. The constructor resolves the language source from the container, creates the commands,
 * subscribes to the shared BaseEntity event and fills the labels. When a Language action later
 * arrives on that event, every label is read again, and SetProperty notifies the bound view. The
 * defaults command changes nothing here; it only publishes an event for other subscribers.
 */
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Event;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace BoothLeft.ViewModels
{
    public class SettingsPageViewModel : BindableBase
    {
        private IEventAggregator _event;
        private LanguageInstance _languageInstance;
        private IContainerProvider _containerProvider;

        public SettingsPageViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // Resolved once and kept, so each later language change reads through this same
            // instance.
            _languageInstance = containerProvider.Resolve<LanguageInstance>();

            DefaultCommand = new DelegateCommand(DefaultSetting);
            // Drag and Close receive the window as the command parameter, so the view must pass
            // its Window; a null parameter throws when the method dereferences it.
            DragCommand = new DelegateCommand<Window>(Drag);
            CloseCommand = new DelegateCommand<Window>(Close);

            // ReceiveMsg acts only on ActionEnum.Language and ignores every other action sent on
            // this event.
            _event.GetEvent<BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        #region 成员属性

        public ICommand DragCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand DefaultCommand { get; set; }

        private string title;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string defaultTxt;

        public string DefaultTxt
        {
            get { return defaultTxt; }
            set { SetProperty(ref defaultTxt, value); }
        }

        private string closeTxt;

        public string CloseTxt
        {
            get { return closeTxt; }
            set { SetProperty(ref closeTxt, value); }
        }

        private string general;

        public string General
        {
            get { return general; }
            set { SetProperty(ref general, value); }
        }

        private string videoTxt;

        public string VideoTxt
        {
            get { return videoTxt; }
            set { SetProperty(ref videoTxt, value); }
        }

        private string whiteboardTxt;

        public string WhiteboardTxt
        {
            get { return whiteboardTxt; }
            set { SetProperty(ref whiteboardTxt, value); }
        }

        #endregion 成员属性

        private void DefaultSetting()
        {
            // Sends EventEnum.DefaultSettings with a null payload; the actual reset is left to
            // whichever handlers receive that event.
            EventAggregatorExtendHelper.PublishEvent(_event, EventEnum.DefaultSettings, null);
        }

        private void Drag(Window window)
        {
            // WPF's DragMove throws unless the left mouse button is down, so this command belongs
            // on a left-button press.
            window.DragMove();
        }

        private void Close(Window window)
        {
            // Hiding keeps the window and this view model alive, so the window can be shown again
            // without being rebuilt.
            window.Hide();
        }

        private void LoadLanguage()
        {
            // SetProperty raises a change notification only when the read text differs from the
            // current value.
            Title = _languageInstance.Read("SettingsPage_Title");
            DefaultTxt = _languageInstance.Read("SettingsPage_Default");
            CloseTxt = _languageInstance.Read("SettingsPage_Close");
            General = _languageInstance.Read("SettingsPage_General");
            VideoTxt = _languageInstance.Read("SettingsPage_Video");
            WhiteboardTxt = _languageInstance.Read("SettingsPage_Whiteboard");
        }

        private void ReceiveMsg(BaseEntity obj)
        {
            switch (obj.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
            }
        }

        private void ReceiveVideoMsg(VideoEntity entity)
        {
            switch (entity.VideoAction)
            {
                // OpenVideo is the only case matched, and it performs no action.
                case VideoEnum.OpenVideo:
                    break;
            }
        }
    }
}
