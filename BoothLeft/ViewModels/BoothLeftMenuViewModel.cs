/*
 * Builds the left menu's state from the attached cameras. Each camera is mapped to one or more of
 * four kinds through the VID/PID table read once from an XML file. RefreshCameras turns those
 * kinds into two dictionaries keyed by kind: one for what is attached and one for what is shown.
 * It runs at construction, after each switch, and on every Video message from the bus. The switch
 * command picks a camera of the requested kind through VideoInstance and publishes ChangeVideo.
 * The other commands close the menu before opening the settings or about windows or publishing
 * CloseApp.
 */
using BoothLeft.Views;
using CmCaptureService.Model;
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
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BoothLeft.ViewModels
{
    /// <summary>
    /// The left menu: minimise, the menu (settings, about, exit) and one button per kind of
    /// camera attached, which switches the live picture to a camera of that kind. The kind of a
    /// camera is read from Configuration\DevicePIDVIDEntitys.xml by its "vid,pid" or its "vid";
    /// a camera listed nowhere is a USB camera.
    /// </summary>
    public class BoothLeftMenuViewModel : BindableBase
    {
        public const string Visualizer = "Visualizer";
        public const string GeneralVisualizer = "GeneralVisualizer";
        public const string Whiteboard = "Whiteboard";
        public const string UsbCamera = "UsbCamera";

        private static readonly string DeviceKindsPath = AppDomain.CurrentDomain.BaseDirectory + $@"\Configuration\DevicePIDVIDEntitys.xml";

        IEventAggregator _event;
        IContainerProvider _containerProvider;
        VideoInstance _videoInstance;
        private readonly List<DevicePIDVIDEntity> deviceKinds;
        private SettingsPage settingsPage;

        #region Labels
        private string menu;
        public string Menu
        {
            get { return menu; }
            set { SetProperty(ref menu, value); }
        }

        private string minimize;
        public string Minimize
        {
            get { return minimize; }
            set { SetProperty(ref minimize, value); }
        }

        private string settings;
        public string Settings
        {
            get { return settings; }
            set { SetProperty(ref settings, value); }
        }

        private string about;
        public string About
        {
            get { return about; }
            set { SetProperty(ref about, value); }
        }

        private string exit;
        public string Exit
        {
            get { return exit; }
            set { SetProperty(ref exit, value); }
        }

        private string visualizerText;
        public string VisualizerText
        {
            get { return visualizerText; }
            set { SetProperty(ref visualizerText, value); }
        }

        private string generalVisualizerText;
        public string GeneralVisualizerText
        {
            get { return generalVisualizerText; }
            set { SetProperty(ref generalVisualizerText, value); }
        }

        private string whiteboardText;
        public string WhiteboardText
        {
            get { return whiteboardText; }
            set { SetProperty(ref whiteboardText, value); }
        }

        private string usbCameraText;
        public string UsbCameraText
        {
            get { return usbCameraText; }
            set { SetProperty(ref usbCameraText, value); }
        }
        #endregion

        private bool isMenuOpen;
        public bool IsMenuOpen
        {
            get { return isMenuOpen; }
            set { SetProperty(ref isMenuOpen, value); }
        }

        /// <summary>For each kind, whether a camera of that kind is attached.</summary>
        private Dictionary<string, bool> presentKinds;
        public Dictionary<string, bool> PresentKinds
        {
            get { return presentKinds; }
            set { SetProperty(ref presentKinds, value); }
        }

        /// <summary>For each kind, whether the camera shown now is of that kind.</summary>
        private Dictionary<string, bool> currentKinds;
        public Dictionary<string, bool> CurrentKinds
        {
            get { return currentKinds; }
            set { SetProperty(ref currentKinds, value); }
        }

        public ICommand MinimizeCommand { get; set; }
        public ICommand SettingsCommand { get; set; }
        public ICommand AboutCommand { get; set; }
        public ICommand ExitCommand { get; set; }
        /// <summary>Takes a kind: Visualizer, GeneralVisualizer, Whiteboard or UsbCamera.</summary>
        public ICommand SwitchCameraCommand { get; set; }

        public BoothLeftMenuViewModel(IContainerProvider containerProvider, IEventAggregator @event)
        {
            _event = @event;
            _containerProvider = containerProvider;
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            // The table is read once, here. With no file the list is empty and every camera counts
            // as a USB camera. Edits to the file are not seen by this instance.
            deviceKinds = File.Exists(DeviceKindsPath) ? XmlHelper.ReadXML<DevicePIDVIDEntitys>(DeviceKindsPath).Devices : new List<DevicePIDVIDEntity>();
            MinimizeCommand = new DelegateCommand(() => _event.PublishEvent(EventEnum.MinimizeApp));
            SettingsCommand = new DelegateCommand(ShowSettings);
            AboutCommand = new DelegateCommand(ShowAbout);
            ExitCommand = new DelegateCommand(() => { IsMenuOpen = false; _event.PublishEvent(EventEnum.CloseApp); });
            // The command parameter must be non-null, since ToString is called on it.
            SwitchCameraCommand = new DelegateCommand<object>(kind => SwitchCamera(kind.ToString()));
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg);
            LoadLanguage();
            // Running this in the constructor fills both dictionaries before the view first binds
            // to them.
            RefreshCameras();
        }

        /// <summary>
        /// The kinds a camera belongs to; a camera listed in no entry is a USB camera.
        /// </summary>
        public IEnumerable<string> GetKinds(CameraDeviceModel camera)
        {
            // Both IDs are lower-cased so table entries match in any case. For example, VID "AB12"
            // and PID "CD34" give vid "ab12" and vidPid "ab12,cd34". A table string of "AB12,CD34"
            // or "ab12" then matches. A null PID still gives "ab12,".
            string vid = camera.DeviceVID?.ToLower(), vidPid = $"{vid},{camera.DevicePID?.ToLower()}";
            // The first table entry that matches wins, so a camera listed in several entries takes
            // the kinds of the earliest one. Entries with no VIDPIDEntity or no VIDPIDs list are
            // skipped.
            var entry = deviceKinds.FirstOrDefault(d => d.VIDPIDEntity?.VIDPIDs != null && d.VIDPIDEntity.VIDPIDs.Any(x => x.ToLower() == vidPid || x.ToLower() == vid));
            if (entry == null)
            {
                yield return UsbCamera;
                yield break;
            }
            // A matched entry with all four flags false yields no kind at all. Unlike an unlisted
            // camera, such a camera counts for no button, not even USB.
            if (entry.IsShowVisualizer) yield return Visualizer;
            if (entry.IsShowGeneralVisualizer) yield return GeneralVisualizer;
            if (entry.IsShowWhiteboard) yield return Whiteboard;
            if (entry.IsShowUsbCamera) yield return UsbCamera;
        }

        /// <summary>
        /// Shows the first camera of the kind, in the program's camera order, unless it is shown
        /// already.
        /// </summary>
        private void SwitchCamera(string kind)
        {
            // Cameras are searched in GetOrderList order. With two whiteboard-capable cameras, the
            // first one in that order is always chosen.
            var camera = _videoInstance.GetOrderList(_videoInstance.GetVideoCollection()).FirstOrDefault(c => GetKinds(c).Contains(kind));
            var current = _videoInstance.GetCurrentVideo();
            // Cameras are compared by DeviceIndex. Asking for the kind of the camera already shown
            // therefore publishes nothing.
            if (camera != null && (current == null || camera.DeviceIndex != current.DeviceIndex))
            {
                _event.PublishVideoEvent(VideoEnum.ChangeVideo, camera);
            }
            // This refresh runs whether or not a switch was published, so the buttons match
            // VideoInstance after every click.
            RefreshCameras();
        }

        private void RefreshCameras()
        {
            // Kinds of all attached cameras are collected. Duplicates do no harm, since the list
            // is only checked with Contains.
            var present = _videoInstance.GetVideoCollection().SelectMany(GetKinds).ToList();
            var current = _videoInstance.GetCurrentVideo();
            var shown = current == null ? new List<string>() : GetKinds(current).ToList();
            // Both dictionaries always hold exactly these four keys, so a binding by key never
            // misses. Building new dictionaries each time gives SetProperty a new reference, so
            // change notification is raised. For example, an attached visualizer plus an unlisted
            // camera that is being shown gives PresentKinds Visualizer and UsbCamera true, and
            // CurrentKinds only UsbCamera true.
            var kinds = new[] { Visualizer, GeneralVisualizer, Whiteboard, UsbCamera };
            PresentKinds = kinds.ToDictionary(k => k, k => present.Contains(k));
            CurrentKinds = kinds.ToDictionary(k => k, k => shown.Contains(k));
        }

        /// <summary>
        /// There is one settings window; its Close only hides it.
        /// </summary>
        private void ShowSettings()
        {
            IsMenuOpen = false;
            // The window is created on first use with the main window as owner, then reused by
            // every later call. Activate brings an already open window to the front.
            if (settingsPage == null)
                settingsPage = new SettingsPage { Owner = Application.Current.MainWindow };
            settingsPage.Show();
            settingsPage.Activate();
        }

        private void ShowAbout()
        {
            IsMenuOpen = false;
            // A new about window is made on each call and shown modally. ShowDialog blocks this
            // handler until it closes.
            var aboutPage = new AboutPage { Owner = Application.Current.MainWindow };
            // The about window lists the camera shown now.
            _event.PublishVideoEvent(VideoEnum.GetDeviceSetting, _videoInstance.GetCurrentVideo());
            aboutPage.ShowDialog();
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            switch (entity.Action)
            {
                case ActionEnum.Language:
                    LoadLanguage();
                    break;
                // Any Video message refreshes both dictionaries, whatever its VideoAction.
                case ActionEnum.Video:
                    RefreshCameras();
                    break;
            }
        }

        void LoadLanguage()
        {
            var _language = _containerProvider.Resolve<LanguageInstance>();
            Menu = _language.Read("LeftToolsBar_Menu");
            Minimize = _language.Read("LeftToolsBar_Minimize");
            Settings = _language.Read("LeftToolsBar_Settings");
            About = _language.Read("LeftToolsBar_About");
            Exit = _language.Read("LeftToolsBar_Exit");
            VisualizerText = _language.Read("InnerVisualizer");
            GeneralVisualizerText = _language.Read("CommonVisualizer");
            WhiteboardText = _language.Read("BoardCam");
            UsbCameraText = _language.Read("USB_Camera");
        }
    }
}
