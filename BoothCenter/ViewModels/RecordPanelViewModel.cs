/*
 * Tracks the record panel's state in two flags. Clicking start clears CanStart and publishes
 * StartRecord. A CanStopRecord event from the bus then sets IsRecording. Either StopRecord or a
 * RestoreRecord event puts both flags back to idle (IsRecording false, CanStart true). One
 * subscription to the shared BaseEvent<BaseEntity> carries those events and also Language
 * messages, which reload the Record and Stop labels.
 */
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System.Windows.Input;

namespace BoothCenter.ViewModels
{
    /// <summary>
    /// Starts and stops the screen recording. Stop is offered once the video screen reports that
    /// the recording can be stopped, and start again when it stops or fails.
    /// </summary>
    public class RecordPanelViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;

        private string record;
        public string Record
        {
            get { return record; }
            set { SetProperty(ref record, value); }
        }

        private string stop;
        public string Stop
        {
            get { return stop; }
            set { SetProperty(ref stop, value); }
        }

        private bool isRecording;
        public bool IsRecording
        {
            get { return isRecording; }
            set { SetProperty(ref isRecording, value); }
        }

        private bool canStart = true;
        public bool CanStart
        {
            get { return canStart; }
            set { SetProperty(ref canStart, value); }
        }

        public ICommand StartRecordCommand { get; set; }
        public ICommand StopRecordCommand { get; set; }

        public RecordPanelViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            StartRecordCommand = new DelegateCommand(StartRecord);
            StopRecordCommand = new DelegateCommand(StopRecord);
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        private void StartRecord()
        {
            // CanStart stays false from here until StopRecord or a RestoreRecord event sets it
            // back, so a second start cannot be issued while the first is pending.
            CanStart = false;
            _event.PublishEvent(EventEnum.StartRecord);
        }

        private void StopRecord()
        {
            // The flags are reset before StopRecord is published, so the panel is idle again
            // without waiting for any reply on the bus.
            IsRecording = false;
            CanStart = true;
            _event.PublishEvent(EventEnum.StopRecord);
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                case ActionEnum.Event:
                    // An Event message must carry an EventEntity. Any other Entity makes the cast
                    // null and the inner switch throws NullReferenceException. Event actions other
                    // than the two below are ignored.
                    switch ((entity.Entity as EventEntity).EventAction)
                    {
                        case EventEnum.CanStopRecord:
                            IsRecording = true;
                            break;
                        // RestoreRecord leaves the same end state as StopRecord, but publishes
                        // nothing.
                        case EventEnum.RestoreRecord:
                            IsRecording = false;
                            CanStart = true;
                            break;
                    }
                    break;
            }
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Record = _language.Read("CenterToolsBar_Record");
            Stop = _language.Read("CenterToolsBar_Stop");
        }
    }
}
