// Stand-in for Prism's Mvvm namespace: BindableBase and view-model location by naming convention.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Finds the view model of a view: a registered mapping first, else the naming convention.</summary>
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Type> mappings = new Dictionary<string, Type>();
        private static Func<Type, object> factory = Activator.CreateInstance;

        public static void SetDefaultViewModelFactory(Func<Type, object> viewModelFactory) => factory = viewModelFactory;

        public static void Register(string viewTypeName, Type viewModelType) => mappings[viewTypeName] = viewModelType;

        public static Type GetViewModelType(Type viewType)
        {
            if (mappings.TryGetValue(viewType.ToString(), out var mapped)) return mapped;
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return Type.GetType($"{name}, {viewType.Assembly.FullName}");
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContext)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType != null) setDataContext(view, factory(viewModelType));
        }
    }

    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool?), typeof(ViewModelLocator), new PropertyMetadata(null, AutoWireViewModelChanged));

        public static bool? GetAutoWireViewModel(DependencyObject obj) => (bool?)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool? value) => obj.SetValue(AutoWireViewModelProperty, value);

        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool?)e.NewValue == true) Bind(d);
        }

        internal static void Bind(object view)
        {
            ViewModelLocationProvider.AutoWireViewModelChanged(view, (v, vm) => ((FrameworkElement)v).DataContext = vm);
        }

        /// <summary>Wires a view built by the container, as region navigation and dialogs do.</summary>
        internal static void AutoWireIfNeeded(object view)
        {
            // The view is bound directly here, without setting AutoWireViewModel to true as Prism
            // does, so the property still reads null afterwards.
            if (view is FrameworkElement element && element.DataContext == null && GetAutoWireViewModel(element) == null)
                Bind(element);
        }
    }
}
