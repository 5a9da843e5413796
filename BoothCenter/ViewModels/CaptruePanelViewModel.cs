/*
 * Turns the capture panel's buttons into Shot messages on the shared BaseEvent. Each message
 * carries a ShotEntity whose ShotAction picks a plain capture or an area capture, with Seconds or
 * CutType set for the variant. ReceiveMsg reloads the labels on a language change and relays the
 * touch panel's Capture key through CaptureCommand.
 */
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Languages;
using CommonLib.Languages.Consts;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System.Windows.Input;

namespace BoothCenter.ViewModels
{
    /// <summary>
    /// Snapshots now or after 5 or 10 seconds, an area capture, and the single and multiple crop
    /// captures the camera makes itself.
    /// </summary>
    public class CaptruePanelViewModel : BindableBase
    {
        IEventAggregator _event;
        IContainerProvider _containerProvider;

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string snapshot;
        public string Snapshot
        {
            get { return snapshot; }
            set { SetProperty(ref snapshot, value); }
        }

        private string fiveSeconds;
        public string FiveSeconds
        {
            get { return fiveSeconds; }
            set { SetProperty(ref fiveSeconds, value); }
        }

        private string tenSeconds;
        public string TenSeconds
        {
            get { return tenSeconds; }
            set { SetProperty(ref tenSeconds, value); }
        }

        private string selectArea;
        public string SelectArea
        {
            get { return selectArea; }
            set { SetProperty(ref selectArea, value); }
        }

        private string singleCrop;
        public string SingleCrop
        {
            get { return singleCrop; }
            set { SetProperty(ref singleCrop, value); }
        }

        private string multipleCrop;
        public string MultipleCrop
        {
            get { return multipleCrop; }
            set { SetProperty(ref multipleCrop, value); }
        }

        /// <summary>Takes the countdown in seconds (0, 5 or 10).</summary>
        public ICommand CaptureCommand { get; set; }
        /// <summary>Takes the crop format's number (1 single, 2 multiple).</summary>
        public ICommand CropCommand { get; set; }
        public ICommand SelectAreaCommand { get; set; }

        public CaptruePanelViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            // The parameter is parsed from its text, so it may arrive as a string or a boxed
            // number; text that is not an integer makes int.Parse throw FormatException. CutType
            // is left unset.
            CaptureCommand = new DelegateCommand<object>(seconds => Shot(new ShotEntity { ShotAction = ShotEnum.Capture, Seconds = int.Parse(seconds.ToString()) }));
            // Seconds is left unset, so a crop differs from a snapshot only by its CutType.
            CropCommand = new DelegateCommand<object>(cutType => Shot(new ShotEntity { ShotAction = ShotEnum.Capture, CutType = int.Parse(cutType.ToString()) }));
            SelectAreaCommand = new DelegateCommand(() => Shot(new ShotEntity { ShotAction = ShotEnum.SelectAreaCapture }));
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
        }

        private void Shot(ShotEntity shot)
        {
            // Message holds the action's enum name, for example "Capture" for ShotEnum.Capture,
            // and Entity holds the same ShotEntity.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
            {
                Action = ActionEnum.Shot,
                Message = shot.ShotAction.ToString(),
                Entity = shot
            });
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            // The two checks are independent, but a language message cannot pass the second, whose
            // Action differs.
            if (entity.Action == ActionEnum.Language) LoadLanguage();
            // The touch panel's Capture key takes a snapshot now, as the Snapshot button does.
            if (entity.Action == ActionEnum.SetCH9323Data && (entity.Entity as ReceiveEntity).ReceiveTypeEnum == ReceiveTypeEnum.Capture)
                CaptureCommand.Execute(0);
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Title = _language.Read("CenterToolsBar_SnapshotToolsPanel_Title");
            Snapshot = _language.Read("CenterToolsBar_SnapshotToolsPanel_Snapshot");
            FiveSeconds = _language.Read("CenterToolsBar_SnapshotToolsPanel_FiveSeconds");
            TenSeconds = _language.Read("CenterToolsBar_SnapshotToolsPanel_TenSeconds");
            SelectArea = _language.Read("CenterToolsBar_SnapshotToolsPanel_SelectArea");
            SingleCrop = _language.Read(LanguageKeys.Single_Auto_Cropping);
            MultipleCrop = _language.Read(LanguageKeys.Multiple_Auto_Cropping);
        }
    }
}
