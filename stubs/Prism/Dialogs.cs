// Stand-in for Prism's Services.Dialogs namespace: modal dialogs shown in a named dialog window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        Abort = 3,
        Cancel = 2,
        Ignore = 5,
        No = 7,
        None = 0,
        OK = 1,
        Retry = 4,
        Yes = 6
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);
        T GetValue<T>(string key);
    }

    public class DialogParameters : IDialogParameters
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Add(string key, object value) => values[key] = value;

        public T GetValue<T>(string key)
        {
            if (!values.TryGetValue(key, out var value) || value == null) return default;
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult() : this(ButtonResult.None) { }

        public DialogResult(ButtonResult result) : this(result, new DialogParameters()) { }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters;
        }

        public IDialogParameters Parameters { get; }
        public ButtonResult Result { get; }
    }

    public interface IDialogAware
    {
        string Title { get; }
        event Action<IDialogResult> RequestClose;
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogWindow
    {
        object Content { get; set; }
        void Close();
        Window Owner { get; set; }
        void Show();
        bool? ShowDialog();
        object DataContext { get; set; }
        event RoutedEventHandler Loaded;
        event EventHandler Closed;
        event CancelEventHandler Closing;
        IDialogResult Result { get; set; }
        Style Style { get; set; }
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerProvider container;

        public DialogService(IContainerProvider container) => this.container = container;

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName)
        {
            var window = (IDialogWindow)container.Resolve(typeof(IDialogWindow), windowName);
            var view = container.Resolve(typeof(object), name);
            ViewModelLocator.AutoWireIfNeeded(view);
            if (!((view as FrameworkElement)?.DataContext is IDialogAware viewModel))
                throw new InvalidOperationException($"The dialog {name} has no view model that implements IDialogAware.");
            window.Content = view;
            window.DataContext = viewModel;
            if (window.Owner == null)
                window.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            viewModel.OnDialogOpened(parameters);

            Action<IDialogResult> requestClose = r =>
            {
                window.Result = r;
                window.Close();
            };
            window.Loaded += (s, e) => viewModel.RequestClose += requestClose;
            window.Closing += (s, e) => e.Cancel = !viewModel.CanCloseDialog();
            // Unlike Prism, which clears the window's Content and DataContext after calling back,
            // this stub leaves both set on the closed window.
            window.Closed += (s, e) =>
            {
                viewModel.RequestClose -= requestClose;
                viewModel.OnDialogClosed();
                callback?.Invoke(window.Result ?? new DialogResult());
            };
            window.ShowDialog();
        }
    }
}
