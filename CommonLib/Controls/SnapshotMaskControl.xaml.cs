/*
 * Shows a mask that plays the Snapshot storyboard on bd, either at once or after a countdown shown
 * in tb inside grid. The control raises OnComplete when the storyboard completes. The countdown
 * runs on a System.Timers.Timer whose Elapsed handler hands the work to the UI dispatcher.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CommonLib.Controls
{
    /// <summary>
    /// SnapshotMaskControl.xaml 的互動邏輯
    /// </summary>
    public partial class SnapshotMaskControl : UserControl
    {
        private Timer Timer;
        /// <summary>
        /// Holds the remaining count shown in tb; each timer tick lowers it by one.
        /// </summary>
        private int Seconds = 0;
        /// <summary>
        /// Plays the Snapshot storyboard at once with the countdown grid hidden. OnComplete fires
        /// when the storyboard ends.
        /// </summary>
        public SnapshotMaskControl()
        {
            InitializeComponent();
            grid.Visibility = Visibility.Hidden;
            Storyboard s = this.FindResource("Snapshot") as Storyboard;
            s.Completed += Storyboard_Completed;
            bd.BeginStoryboard(s);
        }

        /// <summary>
        /// Example: with seconds = 3, tb shows 3, then 2 after the first tick and 1 after the
        /// second. The third tick hides grid and starts the storyboard. With 1 or less, the first
        /// tick starts the storyboard straight away.
        /// </summary>
        public SnapshotMaskControl(int seconds)
        {
            InitializeComponent();
            grid.Visibility = Visibility.Visible;

            Timer = new Timer();
            Timer.Interval = TimeSpan.FromSeconds(1).TotalMilliseconds;
            Timer.Elapsed += Timer_Elapsed;

            Seconds = seconds;
            tb.Text = seconds.ToString();
            Timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread pool thread, so tb, grid and the storyboard are touched
            // only inside Dispatcher.Invoke.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                //update UI
                if (Seconds > 1)
                {
                    Seconds--;
                    tb.Text = Seconds.ToString();
                }
                else
                {
                    Timer.Stop();
                    Timer.Dispose();
                    grid.Visibility = Visibility.Hidden;
                    Storyboard s = this.FindResource("Snapshot") as Storyboard;
                    s.Completed += Storyboard_Completed;
                    bd.BeginStoryboard(s);
                }
            }));
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            OnComplete?.Invoke(this, null);
        }

        public event EventHandler OnComplete;

    }
}
