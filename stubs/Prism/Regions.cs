// Stand-in for Prism's Regions namespace: named ContentControl regions and navigation into them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Regions
{
    public interface IRegion
    {
        IEnumerable<object> Views { get; }
        void Add(object view, string viewName);
        object GetView(string viewName);
        void RemoveAll();
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        void RequestNavigate(string regionName, string source);
    }

    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }
    }

    public class Region : IRegion
    {
        private readonly ContentControl host;
        private readonly List<(object view, string name)> views = new List<(object, string)>();

        public Region(ContentControl host) => this.host = host;

        public IEnumerable<object> Views => views.Select(v => v.view).ToList();

        public void Add(object view, string viewName)
        {
            views.Add((view, viewName));
            host.Content = view;
        }

        public object GetView(string viewName) => views.FirstOrDefault(v => v.name == viewName).view;

        public void RemoveAll()
        {
            views.Clear();
            host.Content = null;
        }

        internal void Activate(object view) => host.Content = view;
    }

    public class RegionManager : IRegionManager, IRegionCollection
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static RegionManager current;
        private readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();
        private readonly IContainerProvider container;

        public RegionManager(IContainerProvider container)
        {
            this.container = container;
            current = this;
        }

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var name = (string)e.NewValue;
            // Only a ContentControl host becomes a region here, and only once a RegionManager has
            // been built; Prism also adapts ItemsControl and Selector hosts through its region
            // adapters.
            if (current == null || name == null || !(d is ContentControl host)) return;
            if (current.regions.ContainsKey(name))
                throw new InvalidOperationException($"A region named {name} is already registered.");
            current.regions[name] = new Region(host);
        }

        public IRegionCollection Regions => this;

        public IRegion this[string regionName] => regions.TryGetValue(regionName, out var region)
            ? region : throw new KeyNotFoundException($"The region manager does not contain the {regionName} region.");

        /// <summary>
        /// Prism navigates through the region's navigation service and calls INavigationAware
        /// members on views; this stub calls none and reuses any view whose type name equals the
        /// source.
        /// </summary>
        public void RequestNavigate(string regionName, string source)
        {
            if (!regions.TryGetValue(regionName, out var region)) return;
            var existing = region.Views.FirstOrDefault(v => v.GetType().Name == source);
            if (existing != null)
            {
                region.Activate(existing);
                return;
            }
            var view = container.Resolve(typeof(object), source);
            ViewModelLocator.AutoWireIfNeeded(view);
            region.Add(view, source);
        }
    }
}
