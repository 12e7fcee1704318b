/*
 * Supplies the views used for navigation. GetItems builds the list once, starting from the base's
 * shared items and adding one ViewItem per view type of this app, then returns the cached list on
 * later calls. Each ViewItem pairs a type with a check that reads the backing field, so asking
 * whether a view exists never creates it. It also carries a factory that goes through the lazy
 * property. Each view is created on first access and then reused, so one getter holds at most one
 * instance per view type.
 */
using SharedProjectQuamemex.CustomTypes;
using System.Collections.Generic;
using Pt41Lib.Views;
using Xamarin.Forms;

namespace Pt41Lib.Helpers
{
    public class ViewsListGetter : ViewListGetterBase
    {
        /// <summary>
        /// Null until the first GetItems call. After that the same list object is returned, so any
        /// change a caller makes to it persists.
        /// </summary>
        List<ViewItem> _items;
        /// <summary>
        /// Backing fields stay null until the matching property is first read. The existence checks
        /// in GetItems read these fields directly.
        /// </summary>
        WifiOrEtherSelectOldProtocolView _wifiOrEtherSelectOldProtocolView;
        WifiEtherOldProtocolPasswordView _wifiEtherOldProtocolPasswordView;
        FindNetworksOldProtocolView _findNetworksOldProtocolView;
        AdvancedWifiSettingsOldProtocolView _advancedWifiSettingsOldProtocolView;
        AboutDeviceView _aboutDeviceView;
        ConstSettingsView _constSettingsView;
        SettingsView _settingsView;
        ZonesMainListScroll _zonesMainScroll;
        ZoneDetailView _zoneDetailView;
        /// <summary>
        /// _topStack and _wifiEtherStack are not registered in GetItems, so they are reached only
        /// through their properties.
        /// </summary>
        Grid _topStack;
        ProgramDetailView _programsGrid;
        WifiEtherStack _wifiEtherStack;
        DayDetailView _dayDetailGrid;
        /// <summary>
        /// The null check makes the registration run once per instance. Later calls skip it, so
        /// views registered here cannot be added twice.
        /// </summary>
        public override List<ViewItem> GetItems()
        {
            if (_items == null)
            {
                _items = base.GetSharedViewItems();
                // The second lambda reports whether the view was already built, and the third
                // builds it on demand through the property.
                _items.Add(new ViewItem(typeof(DayDetailView), () => _dayDetailGrid != null, () => DayDetailGrid));
                _items.Add(new ViewItem(typeof(ProgramDetailView), () => _programsGrid != null, () => ProgramsGrid));
                _items.Add(new ViewItem(typeof(ZoneDetailView), () => _zoneDetailView != null, () => ZoneDetailView));
                _items.Add(new ViewItem(typeof(ZonesMainListScroll), () => _zonesMainScroll != null, () => ZonesMainScroll));
                _items.Add(new ViewItem(typeof(SettingsView), () => _settingsView != null, () => SettingsView));
                _items.Add(new ViewItem(typeof(ConstSettingsView), () => _constSettingsView != null, () => ConstSettingsView));
                _items.Add(new ViewItem(typeof(AboutDeviceView), () => _aboutDeviceView != null, () => AboutDeviceView));
                _items.Add(new ViewItem(typeof(AdvancedWifiSettingsOldProtocolView), () => _advancedWifiSettingsOldProtocolView != null, () => AdvancedWifiSettingsOldProtocolView));
                _items.Add(new ViewItem(typeof(FindNetworksOldProtocolView), () => _findNetworksOldProtocolView != null, () => FindNetworksOldProtocolView));
                _items.Add(new ViewItem(typeof(WifiEtherOldProtocolPasswordView), () => _wifiEtherOldProtocolPasswordView != null, () => WifiEtherOldProtocolPasswordView));
                _items.Add(new ViewItem(typeof(WifiOrEtherSelectOldProtocolView), () => _wifiOrEtherSelectOldProtocolView != null, () => WifiOrEtherSelectOldProtocolView));
            }
            return _items;
        }
        /// <summary>
        /// The ??= style assignment behaves like the if-null blocks below: it creates the view on
        /// first read and returns the same one afterwards.
        /// </summary>
        public WifiOrEtherSelectOldProtocolView WifiOrEtherSelectOldProtocolView
        {
            get
            {
                return _wifiOrEtherSelectOldProtocolView ?? (_wifiOrEtherSelectOldProtocolView = new WifiOrEtherSelectOldProtocolView());
            }
        }
        /// <summary>
        /// Created on first read, and the same instance is returned to GetItems' factory and to
        /// direct callers.
        /// </summary>
        public WifiEtherOldProtocolPasswordView WifiEtherOldProtocolPasswordView
        {
            get
            {
                if (_wifiEtherOldProtocolPasswordView == null)
                {
                    _wifiEtherOldProtocolPasswordView = new WifiEtherOldProtocolPasswordView();
                }
                return _wifiEtherOldProtocolPasswordView;
            }
        }
        public FindNetworksOldProtocolView FindNetworksOldProtocolView
        {
            get
            {
                if (_findNetworksOldProtocolView == null)
                {
                    _findNetworksOldProtocolView = new FindNetworksOldProtocolView();
                }
                return _findNetworksOldProtocolView;
            }
        }
        public AdvancedWifiSettingsOldProtocolView AdvancedWifiSettingsOldProtocolView
        {
            get
            {
                if (_advancedWifiSettingsOldProtocolView == null)
                {
                    _advancedWifiSettingsOldProtocolView = new AdvancedWifiSettingsOldProtocolView();
                }
                return _advancedWifiSettingsOldProtocolView;
            }
        }
        /// <summary>
        /// Like the other views, it is built lazily, so it costs nothing until navigation first
        /// asks for it.
        /// </summary>
        public AboutDeviceView AboutDeviceView
        {
            get
            {
                if (_aboutDeviceView == null)
                {
                    _aboutDeviceView = new AboutDeviceView();
                }
                return _aboutDeviceView;
            }
        }
        public ConstSettingsView ConstSettingsView
        {
            get
            {
                if (_constSettingsView == null)
                {
                    _constSettingsView = new ConstSettingsView();
                }
                return _constSettingsView;
            }
        }
        public SettingsView SettingsView
        {
            get
            {
                if (_settingsView == null)
                {
                    _settingsView = new SettingsView();
                }
                return _settingsView;
            }
        }
        /// <summary>
        /// Registered in GetItems under typeof(ZonesMainListScroll), so a lookup by that type
        /// reaches this property.
        /// </summary>
        public ZonesMainListScroll ZonesMainScroll
        {
            get
            {
                if (_zonesMainScroll == null)
                {
                    _zonesMainScroll = new ZonesMainListScroll();
                }
                return _zonesMainScroll;
            }
        }
        public ZoneDetailView ZoneDetailView
        {
            get
            {
                if (_zoneDetailView == null)
                {
                    _zoneDetailView = new ZoneDetailView();
                }
                return _zoneDetailView;
            }
        }
        /// <summary>
        /// A plain Grid, created lazily, with no ViewItem registered for it.
        /// </summary>
        public Grid TopStack
        {
            get
            {
                return _topStack ?? (_topStack = new Grid());
            }
        }
        /// <summary>
        /// The property name differs from its type. GetItems registers it under
        /// typeof(ProgramDetailView).
        /// </summary>
        public ProgramDetailView ProgramsGrid
        {
            get
            {
                if (_programsGrid == null)
                {
                    _programsGrid = new ProgramDetailView();
                }
                return _programsGrid;
            }
        }
        /// <summary>
        /// Built lazily like the registered views, but it has no entry in GetItems.
        /// </summary>
        public WifiEtherStack WifiEtherStack
        {
            get
            {
                if (_wifiEtherStack == null)
                {
                    _wifiEtherStack = new WifiEtherStack();
                }
                return _wifiEtherStack;
            }
        }
        /// <summary>
        /// Registered in GetItems under typeof(DayDetailView), even though the property is named
        /// DayDetailGrid.
        /// </summary>
        public DayDetailView DayDetailGrid
        {
            get
            {
                if (_dayDetailGrid == null)
                {
                    _dayDetailGrid = new DayDetailView();
                }
                return _dayDetailGrid;
            }
        }
    }
}
