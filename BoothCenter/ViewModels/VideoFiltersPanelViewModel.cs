/*
 * Offers the list of video filters with localized names and applies the chosen one to the current
 * video. The constructor resolves the language and video instances once, wires the selection
 * command, subscribes to the shared event and builds the list. A Language message rebuilds the
 * list with the new names while keeping the chosen filter type. An OpenVideo or ChangeVideo
 * message moves the selection back to Normal. The command ignores its argument and reads
 * CurrentFilter, so the selection binding has to update CurrentFilter before the command runs.
 */
using BoothCenter.Entities;
using CommonLib.Enums;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Languages;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Services.Instances;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BoothCenter.Properties;

namespace BoothCenter.ViewModels
{
    public class VideoFiltersPanelViewModel : BindableBase
    {
        IEventAggregator _event;
        /// <summary>
        /// Resolved once in the constructor and reused by every list rebuild.
        /// </summary>
        LanguageInstance _languageInstance;
        VideoInstance _videoInstance;

        private ObservableCollection<VideoFilterModel> filtersCollection;
        private VideoFilterModel currentFilter;

        #region 视频滤镜

        /// <summary>
        /// Setting this only changes the selection; the filter is applied to the video only when
        /// the selection command runs.
        /// </summary>
        public VideoFilterModel CurrentFilter
        {
            get { return currentFilter; }
            set
            {
                SetProperty(ref currentFilter, value);
            }
        }
        /// <summary>
        /// 视频滤镜选择命令
        /// </summary>
        public ICommand SelectionVideoFilterChangedCommand { get; set; }
        /// <summary>
        /// 视频滤镜集合
        /// </summary>
        public ObservableCollection<VideoFilterModel> FiltersCollection
        {
            get { return filtersCollection; }
            set { SetProperty(ref filtersCollection, value); }
        }

        #endregion

        public VideoFiltersPanelViewModel(IEventAggregator @event, IContainerProvider containerProvider)
        {
            _event = @event;
            _languageInstance = containerProvider.Resolve<LanguageInstance>();
            _videoInstance = containerProvider.Resolve<VideoInstance>();

            // The object parameter the command receives is not used by
            // SelectionVideoFilterChanged.
            SelectionVideoFilterChangedCommand = new DelegateCommand<object>(SelectionVideoFilterChanged);

            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);

            InitFiltersCollection();
        }
        private void SelectionVideoFilterChanged(object obj)
        {
            // With no selection there is nothing to apply, so the call is skipped.
            if(CurrentFilter != null)
            {
                // The filter goes to whichever video GetCurrentInfo reports at the moment of the
                // call, identified by its Index.
                _videoInstance.SetAssistedReading(_videoInstance.GetCurrentInfo().Index, CurrentFilter.VideoFilterType);
            }
        }

        //加载语言包
        void LoadLanguage()
        {
            // A language change rebuilds the whole list, because each entry's Name is read from
            // the language instance only when the entry is created.
            InitFiltersCollection();
        }

        //初始化视频滤镜
        void InitFiltersCollection()
        {
            // A new collection replaces the old one, so every entry is a new object and the old
            // CurrentFilter no longer belongs to the list.
            FiltersCollection = new ObservableCollection<VideoFilterModel>()
            {
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_Normal"),
                    VideoFilterType=VideoFilterTypeEnum.Normal
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_Grayscale"),
                    VideoFilterType=VideoFilterTypeEnum.Grayscale
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_Invert"),
                    VideoFilterType=VideoFilterTypeEnum.Invert
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_BW"),
                    VideoFilterType=VideoFilterTypeEnum.BW
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_InvertBW"),
                    VideoFilterType=VideoFilterTypeEnum.InvertBW
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_YellowOnBlue"),
                    VideoFilterType=VideoFilterTypeEnum.YellowOnBlue
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_GreenOnBlack"),
                    VideoFilterType=VideoFilterTypeEnum.GreenOnBlack
                },
                new VideoFilterModel()
                {
                    Name=_languageInstance.Read("Key_VideoFilter_YellowOnBlack"),
                    VideoFilterType=VideoFilterTypeEnum.YellowOnBlack
                },
            };

            // The first entry, Normal, is chosen only when nothing is selected yet; a rebuild
            // selects the new entry of the earlier filter.
            if (CurrentFilter == null)
            {
                // Index 0 is the Normal entry, the first one built above.
                CurrentFilter = FiltersCollection[0];
            }
            else
            {
                // The lambda reads CurrentFilter before the assignment, so it matches on the old
                // entry's type. For example, with Invert chosen, a language change selects the
                // newly built Invert entry.
                CurrentFilter = FiltersCollection.First(x => x.VideoFilterType == CurrentFilter.VideoFilterType);
            }
        }

        //消息通讯
        public void ReceiveMsg(BaseEntity entity)
        {
            // Language messages rebuild the list, and Video messages go to ReceiveVideoMsg; all
            // other actions are ignored.
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                case ActionEnum.Video:
                    ReceiveVideoMsg(entity.Entity as VideoEntity);
                    break;
                default:
                    break;
            }
        }
        private void ReceiveVideoMsg(VideoEntity entity)
        {
            // Only opening or changing a video resets the selection; other video actions leave it
            // as it is.
            switch (entity.VideoAction)
            {
                case VideoEnum.OpenVideo:
                case VideoEnum.ChangeVideo:
                    // 默认修改为正常模式
                    CurrentFilter = FiltersCollection.Where(x => x.VideoFilterType == VideoFilterTypeEnum.Normal).First();
                    // This changes CurrentFilter without calling SetAssistedReading, so the reset
                    // applies only to the panel's selection unless the command runs afterwards.
                    break;
            }
        }
    }
}
