/*
 * Backs the dialog that lists network cameras for the user to pick and open. The list is built
 * from VideoInstance's video collection, leaving out USB and unknown cameras. It is rebuilt on
 * Refresh or on a HotDeviceChange event, while a DiscoveredDevice event appends a single entry.
 * Connect finds the selected entry's camera model by device index. When the stored credentials
 * fail the authentication check, it asks for new ones through AccountDialog, then publishes an
 * OpenVideo event and closes. Load must run with the window before DragMove or Close, because both
 * use it.
 */
using CmCaptureService.Enum;
using CmCaptureService.Model;
using Event;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using MToolkit.Log;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Services.Entity;
using Services.Instances;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Shell.ViewModels
{
  public class DeviceListViewModel : BindableBase
  {
    #region DI
    private VideoInstance _videoInstance;
    private LanguageInstance _languageInstance;
    private IContainerProvider _containerProvider;
    private IEventAggregator _event;
    private IDialogService _dialogService;
    #endregion
    #region ICommand
    /// <summary>
    /// Load window
    /// </summary>
    public System.Windows.Input.ICommand LoadedCommand { get; set; }
    /// <summary>
    /// Drag window
    /// </summary>
    public System.Windows.Input.ICommand DragMoveCommand { get; set; }
    /// <summary>
    /// Cancel
    /// </summary>
    public System.Windows.Input.ICommand CancelCommand { get; set; }
    /// <summary>
    /// Connect
    /// </summary>
    public System.Windows.Input.ICommand ConnectCommand { get; set; }
    public System.Windows.Input.ICommand RefreshCommand { get; set; }
    #endregion
    #region Content
    /// <summary>
    /// Stays null until LoadedCommand runs Load; DragMove and Close both dereference it.
    /// </summary>
    private Window window;
    public ObservableCollection<DeviceEntity> Devices
    {
      get { return devices; }
      set { SetProperty(ref devices, value); }
    }
    public DeviceEntity CurrentDevice
    {
      get { return currentDevice; }
      set { SetProperty(ref currentDevice, value); }
    }
    private DeviceEntity currentDevice;
    private ObservableCollection<DeviceEntity> devices = new ObservableCollection<DeviceEntity>();
    /// <summary>
    /// title
    /// </summary>
    public string Title { get => title; set => SetProperty(ref title, value); }
    /// <summary>
    /// 设备名称
    /// </summary>
    public string DeviceName { get => deviceName; set => SetProperty(ref deviceName, value); }
    /// <summary>
    /// 取消按钮
    /// </summary>
    public string CancelText { get => cancelText; set => SetProperty(ref cancelText, value); }
    /// <summary>
    /// 连接按钮
    /// </summary>
    public string ConnectText { get => connectText; set => SetProperty(ref connectText, value); }
    public string DeviceIP { get => deviceIP; set => SetProperty(ref deviceIP, value); }

    private string title;
    private string deviceName;
    private string deviceIP;
    private string cancelText;
    private string connectText;
    #endregion
    #region 构造方法
    public DeviceListViewModel(IContainerProvider containerProvider, IEventAggregator @event, IDialogService dialogService)
    {
      this._event = @event;
      this._containerProvider = containerProvider;
      this._dialogService = dialogService;

      _languageInstance = _containerProvider.Resolve<LanguageInstance>();
      _videoInstance = _containerProvider.Resolve<VideoInstance>();
      LoadedCommand = new DelegateCommand<object>(Load);
      DragMoveCommand = new DelegateCommand(DragMove);
      CancelCommand = new DelegateCommand(Cancel);
      ConnectCommand = new DelegateCommand(Connect);
      RefreshCommand = new DelegateCommand(Refresh);
      // The subscription lasts until Close removes it, so a closed dialog stops receiving language
      // and device events.
      _event.GetEvent<BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
      GetDeviceList();
      LoadLanguage();
    }
    #endregion
    #region ICommand Action
    /// <summary>
    /// 拖动窗口
    /// </summary>
    private void DragMove()
    {
      window.DragMove();
    }
    private void LoadLanguage()
    {
      this.Title = this._languageInstance.Read("NetworkDevice_Title");
      this.DeviceName = this._languageInstance.Read("NetworkDevice_Name");
      this.DeviceIP = this._languageInstance.Read("NetworkDevice_IP");
      this.CancelText = this._languageInstance.Read("Common_Cancel");
      this.ConnectText = this._languageInstance.Read("NetworkDevice_Connect");
    }
    /// <summary>
    /// 装载
    /// </summary>
    /// <param name="obj"></param>
    private void Load(object obj)
    {
      window = obj as Window;
    }
    private void GetDeviceList()
    {
      // Clearing first makes each call a full rebuild, so repeated refreshes never duplicate
      // entries.
      Devices.Clear();
      var cameraModels = _videoInstance.GetVideoCollection();
      cameraModels.ForEach(item =>
      {
        // USB and unknown cameras are left out; every other camera type is listed.
        if (item.CameraType != CameraTypeEnum.USB && item.CameraType != CameraTypeEnum.Unknown)
        {
          Devices.Add(new DeviceEntity { Id = item.Id, PID = item.DevicePID, VID = item.DeviceVID, Index = item.DeviceIndex, Name = item.DeviceName, IP = item.IP });
        }
      });
    }
    private void Cancel()
    {
      Close(false);
    }
    private void Connect()
    {
      if (CurrentDevice != null)
      {
        // The selected entry is matched back to its camera model by DeviceIndex, not by Id; if no
        // model has that index, Connect does nothing and the dialog stays open.
        var deviceModel = _videoInstance.GetVideoCollection().Where(x => x.DeviceIndex == CurrentDevice.Index).FirstOrDefault();
        if (deviceModel != null)
        {
          // The stored account and password are tried first; the dialog is shown only when they
          // fail, prefilled with them.
          if (!_videoInstance.CheckNetDevAuthentication(deviceModel.DeviceIndex, deviceModel.Account, deviceModel.Password))
          {
            DialogParameters parameters = new DialogParameters();
            parameters.Add("index", deviceModel.DeviceIndex);
            parameters.Add("account", deviceModel.Account);
            parameters.Add("password", deviceModel.Password);
            _dialogService.ShowDialog("AccountDialog", parameters, r =>
            {
              // Any result other than OK leaves the credentials unchanged and the device list
              // open, so the user can pick again.
              if (r.Result == ButtonResult.OK)
              {
                var account = r.Parameters.GetValue<string>("Account");
                var password = r.Parameters.GetValue<string>("Password");
                // The entered credentials are written onto the model before publishing, so the
                // OpenVideo event carries them.
                deviceModel.Account = account;
                deviceModel.Password = password;
                _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity
                {
                  Action = ActionEnum.Video,
                  Message = "Open Video",
                  Entity = new VideoEntity
                  {
                    VideoAction = VideoEnum.OpenVideo,
                    DeviceModel = deviceModel
                  }
                });

                Close(true);
              }
            }, "CommonDialogWindow");
          }
          else
          {
            _event.GetEvent<BaseEvent<BaseEntity>>().Publish(new BaseEntity
            {
              Action = ActionEnum.Video,
              Message = "Open Video",
              Entity = new VideoEntity
              {
                VideoAction = VideoEnum.OpenVideo,
                DeviceModel = deviceModel
              }
            });

            Close(true);

          }
        }

      }
    }
    /// <summary>
    /// Setting DialogResult is valid in WPF only for a window shown with ShowDialog; true is passed
    /// after a connect, false after Cancel.
    /// </summary>
    private void Close(bool result)
    {
      _event.GetEvent<BaseEvent<BaseEntity>>().Unsubscribe(ReceiveMsg);
      window.DialogResult = result;
      window.Close();
    }
    /// <summary>
    /// 刷新设备列表
    /// </summary>
    private void Refresh()
    {
      GetDeviceList();
    }
    #endregion
    #region Receive Event
    private void ReceiveMsg(BaseEntity obj)
    {
      // Actions other than Video and Language are ignored.
      switch (obj.Action)
      {
        case ActionEnum.Video:
          ReceiveVideoMsg(obj.Entity as VideoEntity);
          break;
        case ActionEnum.Language:
          LoadLanguage();
          break;
      }
    }
    private void ReceiveVideoMsg(VideoEntity videoEntity)
    {
      switch (videoEntity.VideoAction)
      {
        case VideoEnum.HotDeviceChange:
          // GetDeviceList rebuilds the whole list from the video collection.
          LogHelper.LogInfo("DevicelistView Get Devices list");
          this.GetDeviceList();
          break;
        case VideoEnum.DiscoveredDevice:
          var deviceModel = videoEntity.DeviceModel as CameraDeviceModel;
          // Same filter as GetDeviceList, so discovered USB or unknown cameras never appear.
          if (deviceModel.CameraType != CameraTypeEnum.USB && deviceModel.CameraType != CameraTypeEnum.Unknown)
          {
            // An entry is added only when neither its index nor its name is listed yet: with index
            // 3 named A listed, a discovery of index 4 named A is skipped.
            if (!Devices.Any(x => x.Index == deviceModel.DeviceIndex) && !Devices.Any(x => x.Name == deviceModel.DeviceName))
            {
              Devices.Add(new DeviceEntity { Id = deviceModel.Id, PID = deviceModel.DevicePID, VID = deviceModel.DeviceVID, Index = deviceModel.DeviceIndex, Name = deviceModel.DeviceName, IP = deviceModel.IP });
            }
          }
          break;
        default:
          break;
      }
    }
    #endregion
  }
}
