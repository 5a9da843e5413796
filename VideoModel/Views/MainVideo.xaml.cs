using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using Prism.Events;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VideoModel.Controls;
using VideoModel.ViewModels;

namespace VideoModel.Views
{
    /// <summary>
    /// The video screen ("MainVideo"). Hands its surface to the view model once loaded, and shows
    /// the area selection when an area capture is asked for.
    /// </summary>
    public partial class MainVideo : UserControl
    {
        private readonly IEventAggregator _event;
        private bool isInitialized;
        private SelectAreaAdroner areaAdorner;

        public MainVideo(IEventAggregator @event)
        {
            _event = @event;
            InitializeComponent();
            BirdEyesEx.Loaded += BirdEyesEx_Loaded;
            // Delivered on the UI thread because ReceiveMsg changes controls.
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(ReceiveMsg, ThreadOption.UIThread);
        }

        private void BirdEyesEx_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again each time the surface re-enters the visual tree, so the flag
            // hands it to the view model only once. When the DataContext is not a VideoViewModel,
            // the flag stays false and a later Loaded tries again.
            if (isInitialized || !(DataContext is VideoViewModel viewModel)) return;
            isInitialized = true;
            viewModel.LoadedCommand.Execute(BirdEyesEx);
            viewModel.InitEvent();
        }

        private void ReceiveMsg(BaseEntity entity)
        {
            if (entity.Action == ActionEnum.Shot && entity.Entity is ShotEntity shot && shot.ShotAction == ShotEnum.SelectAreaCapture)
            {
                ShowAreaSelection();
            }
        }

        private void ShowAreaSelection()
        {
            AreaSelection.Visibility = Visibility.Visible;
            var transform = (MatrixTransform)AreaElement.RenderTransform;
            // Centres AreaElement in the control. For example, a control 800 wide and a rect 200
            // wide give an x offset of 300.
            transform.Matrix = new Matrix(1, 0, 0, 1, (ActualWidth - rect.Width) / 2, (ActualHeight - rect.Height) / 2);
            // One adorner per showing. HideAreaSelection drops it, so the next showing builds a
            // new one.
            if (areaAdorner == null)
            {
                // Lays out AreaElement in its newly visible state before the adorner is built on
                // it.
                UpdateLayout();
                areaAdorner = new SelectAreaAdroner(AreaElement);
                AdornerLayer.GetAdornerLayer(AreaElement).Add(areaAdorner);
            }
            areaAdorner.InvalidateVisual();
        }

        private void HideAreaSelection()
        {
            // GetAdornerLayer gives null when no adorner layer is found above the element.
            AdornerLayer.GetAdornerLayer(AreaElement)?.Remove(areaAdorner);
            areaAdorner = null;
            AreaSelection.Visibility = Visibility.Collapsed;
        }

        private void ConfirmArea_Click(object sender, RoutedEventArgs e)
        {
            HideAreaSelection();
            _event.GetEvent<Event.BaseEvent<BaseEntity>>().Publish(new BaseEntity
            {
                Action = ActionEnum.Shot,
                Message = ShotEnum.AreaCapture.ToString(),
                Entity = new ShotEntity { ShotAction = ShotEnum.AreaCapture, Element = rect }
            });
        }

        private void CancelArea_Click(object sender, RoutedEventArgs e)
        {
            HideAreaSelection();
            _event.PublishEvent(EventEnum.IsCanShot);
        }
    }
}
