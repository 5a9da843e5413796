/*
 * Host window in which Prism's dialog service shows dialog content, because it implements
 * IDialogWindow. Each interface member is implemented explicitly and forwards to the matching WPF
 * Window member. Through these members the service sets the real window's owner, data context and
 * style, subscribes to its loaded and closing events, and opens or closes it.
 */
using Prism.Services.Dialogs;
using System;
using System.ComponentModel;
using System.Windows;

namespace Dialogs.View
{
    /// <summary>
    /// CommonDialogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CommonDialogWindow : Window, IDialogWindow
    {
        public CommonDialogWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain storage for the dialog outcome, which the dialog service sets and reads; the
        /// window itself never touches it.
        /// </summary>
        new public IDialogResult Result { get; set; }

        void IDialogWindow.Close() => Close();

        Window IDialogWindow.Owner
        {
            get => Owner;
            set => Owner = value;
        }

        void IDialogWindow.Show() => Show();

        /// <summary>
        /// Returns WPF's modal result and blocks the caller until the window closes.
        /// </summary>
        bool? IDialogWindow.ShowDialog() => ShowDialog();

        object IDialogWindow.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }
        event RoutedEventHandler IDialogWindow.Loaded
        {
            add => Loaded += value;
            remove => Loaded -= value;
        }
        event EventHandler IDialogWindow.Closed
        {
            add => Closed += value;
            remove => Closed -= value;
        }
        event CancelEventHandler IDialogWindow.Closing
        {
            add => Closing += value;
            remove => Closing -= value;
        }

        Style IDialogWindow.Style
        {
            get => Style;
            set => Style = value;
        }
    }
}
