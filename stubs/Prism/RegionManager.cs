// Stand-in for Prism.Regions (Prism is not served here). A region is a ContentControl named by the
// RegionName attached property; it belongs to the region manager given by the inherited RegionManager
// attached property, else to the application's shared one, and joins it when it is loaded. Navigating
// shows the registered view for a name, created once per region with its view model and reused after.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Prism.Ioc;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        void RequestNavigate(string regionName, string source);

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject obj) => (IRegionManager)obj.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject obj, IRegionManager value) => obj.SetValue(RegionManagerProperty, value);

        private readonly Dictionary<string, ContentControl> _regions = new();
        private readonly Dictionary<string, Type> _registeredViews = new();
        private readonly Dictionary<string, string> _pendingNavigations = new();
        private readonly Dictionary<(string Region, string Source), FrameworkElement> _views = new();

        public void RequestNavigate(string regionName, string source)
        {
            if (!_regions.TryGetValue(regionName, out var region))
            {
                _pendingNavigations[regionName] = source;
                return;
            }

            if (!_views.TryGetValue((regionName, source), out var view))
            {
                if (!PrismContainer.Current.Navigations.TryGetValue(source, out var navigation)) return;
                view = (FrameworkElement)Activator.CreateInstance(navigation.View);
                view.DataContext = PrismContainer.Current.Resolve(navigation.ViewModel);
                _views[(regionName, source)] = view;
            }
            region.Content = view;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            _registeredViews[regionName] = viewType;
            return this;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var region = (ContentControl)d;
            region.Loaded += (sender, args) => Join(region);
        }

        /// <summary>
        /// A navigation asked for before the region joined is carried out now. The registered view is
        /// shown only once the loading in progress has finished and only if nothing was navigated to.
        /// </summary>
        private static void Join(ContentControl region)
        {
            var manager = (RegionManager)(GetRegionManager(region) ?? PrismContainer.Current.RegionManager);
            string regionName = GetRegionName(region);
            if (manager._regions.TryGetValue(regionName, out var joined) && joined == region) return;
            manager._regions[regionName] = region;

            if (manager._pendingNavigations.Remove(regionName, out var source))
            {
                manager.RequestNavigate(regionName, source);
            }
            else if (manager._registeredViews.TryGetValue(regionName, out var viewType))
            {
                region.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    if (region.Content == null) manager.RequestNavigate(regionName, viewType.Name);
                }));
            }
        }
    }
}
