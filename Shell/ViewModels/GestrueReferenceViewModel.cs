/*
 * Supplies localised text for the gesture reference page and records whether the page should
 * appear again. All labels are read through LanguageInstance in the constructor and read again
 * when a Language event arrives. OKCommand stores the inverse of IsEnable under
 * IsEnableGestrueReference in the configuration and saves it. It then publishes a
 * DisableGestrueReferencePage event.
 */
using Event;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System.Windows.Input;

namespace Shell.ViewModels
{
  public class GestrueReferenceViewModel : BindableBase
  {
    #region 注入
    private IEventAggregator _event;
    private LanguageInstance _languageInstance;
    private IContainerProvider _containerProvider;
    #endregion
    #region 属性
    public string Title { get => title; set => SetProperty(ref title, value); }
    public string DoubleFingerScale { get => doubleFingerScale; set => SetProperty(ref doubleFingerScale, value); }
    public string DoubleFingerScaleTip { get => doubleFingerScaleTip; set => SetProperty(ref doubleFingerScaleTip, value); }
    public string SingleFingerScale { get => singleFingerScale; set => SetProperty(ref singleFingerScale, value); }
    public string SingleFingerScaleTip { get => singleFingerScaleTip; set => SetProperty(ref singleFingerScaleTip, value); }
    public string MultiFingerTranslate { get => multiFingerTranslate; set => SetProperty(ref multiFingerTranslate, value); }
    public string MultiFingerTranslateTip { get => multiFingerTranslateTip; set => SetProperty(ref multiFingerTranslateTip, value); }
    public string Tip { get => tip; set => SetProperty(ref tip, value); }
    public string OK { get => ok; set => SetProperty(ref ok, value); }
    /// <summary>
    /// Bound state that OkMethod stores inverted; it starts false.
    /// </summary>
    public bool IsEnable { get => isEnable; set => SetProperty(ref isEnable, value); }

    private string title;
    private string doubleFingerScale;
    private string doubleFingerScaleTip;
    private string singleFingerScale;
    private string singleFingerScaleTip;
    private string multiFingerTranslate;
    private string multiFingerTranslateTip;
    /// <summary>
    /// 不再提示
    /// </summary>
    private string tip;
    private string ok;
    private bool isEnable = false;
    #endregion

    #region ICommand
    public ICommand OKCommand { get; set; }
    #endregion

    #region 构造方法
    public GestrueReferenceViewModel(IContainerProvider containerProvider, IEventAggregator @event)
    {
      this._event = @event;
      this._containerProvider = containerProvider;
      this._languageInstance = _containerProvider.Resolve<LanguageInstance>();
      this.OKCommand = new DelegateCommand(OkMethod);
      _event.GetEvent<BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
      LoadLanguage();
    }
    #endregion
    #region 本地方法
    private void LoadLanguage()
    {
      Title = _languageInstance.Read("Gesture_Title");
      DoubleFingerScale = _languageInstance.Read("Gesture_DoubleFingerScale");
      DoubleFingerScaleTip = _languageInstance.Read("Gesture_DoubleFingerScaleTip");
      SingleFingerScale = _languageInstance.Read("Gesture_SingleFingerScale");
      SingleFingerScaleTip = _languageInstance.Read("Gesture_SingleFingerScaleTip");
      MultiFingerTranslate = _languageInstance.Read("Gesture_MultiFingerTranslate");
      MultiFingerTranslateTip = _languageInstance.Read("Gesture_MultiFingerTranslateTip");
      OK = _languageInstance.Read("Common_Ok");
      Tip = _languageInstance.Read("Gesture_Tip");
    }
    /// <summary>
    /// Only Language events matter here; every other action falls through to the default case.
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
    #endregion
    #region ICommand
    public void OkMethod()
    {
      // The key gets the inverse of IsEnable: left false, OK writes "True"; set to true, OK writes
      // "False". Save follows the write so the value persists.
      ConfigurationHelper.Write("IsEnableGestrueReference", (!IsEnable).ToString());
      ConfigurationHelper.Save();
      // The page does not close itself. It publishes DisableGestrueReferencePage for its host to
      // handle.
      _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity
      {
        Action = ActionEnum.Event,
        Message = "Disable Gestrue Reference Page",
        Entity = new EventEntity
        {
          EventAction = EventEnum.DisableGestrueReferencePage
        }
      });
    }
    #endregion
  }
}
