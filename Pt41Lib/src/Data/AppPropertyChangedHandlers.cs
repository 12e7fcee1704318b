/*
 * Connects change notifications from the configuration singletons, the navigation manager and the
 * selected device to UI refreshes and to saving data. Init runs InitBase and then attaches every
 * subscription. Most handlers raise PropertyChanged on App's AppData or on zones from
 * ZoneRepository, so bound views re-read computed getters. oldProgramSelected records the zone
 * that SelectedProgramPropChanged is attached to. On each SelectedProgramId change that handler is
 * removed from the old zone and attached to the new one. Some handlers also write values back:
 * device port and IP into ComProtocolConfig, the keeping temperature into zones, and localized
 * boiler and pump names, with the zone changes saved through SaveItemsAsync.
 */
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Data;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using WebModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Pt41Lib.AppSpecificClases;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.Helpers;

namespace Pt41Lib.Data
{
    public class AppPropertyChangedHandlers<T> : AppPropertyChangedHandlesBase<T> where T : ProgramModel
    {
        public AppPropertyChangedHandlers(AppWidthDataBase<T> appData) : base(appData) { }
        /// <summary>
        /// Zone that currently has SelectedProgramPropChanged attached. It is kept so the handler
        /// can be removed when the selection moves; otherwise a zone that is no longer selected
        /// would keep raising AreZoneDetailElementsEnabled and rewriting IsOutputOn.
        /// </summary>
        ProgramModel oldProgramSelected;
        /// <summary>
        /// The cast happens once, at construction, and throws if Application.Current is a different
        /// Application type.
        /// </summary>
        App currentApp = (App)Application.Current;
        /// <summary>
        /// InitBase runs before any subscription. Each call attaches a new set of handlers, and
        /// none of them are ever removed here.
        /// </summary>
        public override void Init()
        {
            base.InitBase();
            // Copies only PortNumber and IpAddress into ComProtocolConfig, so the communication
            // settings follow the user's edits to the device. The subscription is bound to the
            // SelectedDevice object that exists when Init runs.
            Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41.SelectedDevice.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(DeviceModelBase.PortNumber))
                {
                    ComProtocolConfig.Instance.PortNumber = Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41.SelectedDevice.PortNumber;
                }
                else if (args.PropertyName == nameof(DeviceModelBase.IpAddress))
                {
                    ComProtocolConfig.Instance.IpAddressOfDevice = Pt41SpecificData.GetInstance().AppWidthDataNotGenPt41.SelectedDevice.IpAddress;
                }
            };
            // In AppWidthData, SelectedProgramForEditing looks the zone up by SelectedProgramId,
            // so reading it here returns the zone for the new id. The bindings are refreshed
            // first, and then the edit subscription is moved to that zone.
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.SelectedProgramId), (o, args) =>
            {
                currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.AreZoneDetailElementsEnabled));
                currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.SelectedProgramForEditing));
                currentApp.AppWidthDataBaseNotGeneric.RaisePropertyChanged(nameof(AppWidthDataBaseNotGeneric.Title));
                SelectedZoneIndexChanged(o, args);
                if (oldProgramSelected != null)
                {
                    // Removing the handler before reassigning keeps at most one zone feeding
                    // SelectedProgramPropChanged through this path.
                    oldProgramSelected.PropertyChanged -= SelectedProgramPropChanged;
                }
                oldProgramSelected = currentApp.AppData.SelectedProgramForEditing;
                if (oldProgramSelected != null)
                {
                    oldProgramSelected.PropertyChanged += SelectedProgramPropChanged;
                }
            });
            // A ColCount change re-raises ShouldHaveBlueBackground on every zone. A ColCount or
            // CurrentlyShownItem change also refreshes the screen and the title.
            currentApp.NavigationManager.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(SharedProjectQuamemex.Helpers.NavigationHelpers.NavigationManager.ColCount))
                {
                    foreach (ZoneModel zone in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
                    {
                        zone.RaisePropertyChanged(nameof(ZoneModel.ShouldHaveBlueBackground));
                    }
                }
                if (args.PropertyName == nameof(SharedProjectQuamemex.Helpers.NavigationHelpers.NavigationManager.CurrentlyShownItem) ||
                    args.PropertyName == nameof(SharedProjectQuamemex.Helpers.NavigationHelpers.NavigationManager.ColCount))
                {
                    currentApp.ActualiseScreen();
                    currentApp.AppWidthDataBaseNotGeneric.RaisePropertyChanged(nameof(AppWidthDataBaseNotGeneric.Title));
                }
            };
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.IsUsbConnected), IsUsbConnectedChanged);
            SharedConfig.Instance.AddPropertyChanged(nameof(SharedConfig.LanguageIndex), AppLanguageChanged);
            Pt41Config.Instance.AddPropertyChanged(nameof(Pt41Config.ConnectedZonesCount), ConnectedZonesCountChanged);
            // TempRangeMax and TempRangeMin both go to the same App handler.
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.TempRangeMax), currentApp.MinMaxChanged);
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.TempRangeMin), currentApp.MinMaxChanged);
            // The ToList snapshot ensures the same set of zones gets the new DesiredTemp and is
            // then saved. Zones without IsTempManagedByKeepingTemp are neither changed nor
            // written.
            ComProtocolConfig.Instance.AddPropertyChanged(nameof(ComProtocolConfig.KeepingTemp), async (sender, args) => 
            {
                var tempManagedByKeepingTempList = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().Where(x => x.IsTempManagedByKeepingTemp).ToList();
                foreach (ZoneModel zone in tempManagedByKeepingTempList)
                {
                    zone.DesiredTemp = ComProtocolConfig.Instance.KeepingTemp;
                }
                await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(tempManagedByKeepingTempList);
            });
            // A change to either the device type or the firmware number rebuilds the converter
            // dictionary.
            WifiEtherConfig.Instance.AddPropertyChanged(nameof(WifiEtherConfig.PreDeviceTypee), (o, args) =>
            {
                currentApp.ConverterDeviceTypeHelper.LoadDict();
            });
            WifiEtherConfig.Instance.AddPropertyChanged(nameof(WifiEtherConfig.WifiEtherFirmwareNumber), (o, args) =>
            {
                currentApp.ConverterDeviceTypeHelper.LoadDict();
            });
        }

        /// <summary>
        /// Raised when Pt41Config.ConnectedZonesCount changes. Every zone re-raises IsVisible and
        /// ShouldBeVisibleInProgramsScroll, so lists bound to them are re-evaluated against the new
        /// count.
        /// </summary>
        private void ConnectedZonesCountChanged(object arg1, System.ComponentModel.PropertyChangedEventArgs arg2)
        {
            foreach (ZoneModel zone in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
            {
                zone.RaisePropertyChanged(nameof(zone.IsVisible));
                zone.RaisePropertyChanged(nameof(zone.ShouldBeVisibleInProgramsScroll));
            }
        }

        /// <summary>
        /// Called from the SelectedProgramId handler. It refreshes the day and enablement bindings
        /// of AppData and the background of each zone, then derives IsOutputOn from the newly
        /// selected zone.
        /// </summary>
        private void SelectedZoneIndexChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.SelectedProgramForEditing));
            currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.SelectedDayData));
            currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.CurrentDayData));
            currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.AreZoneDetailElementsEnabled));
            foreach (ZoneModel zone in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
            {
                zone.RaisePropertyChanged(nameof(ZoneModel.ShouldHaveBlueBackground));
            }
            // SelectedProgramForEditing is null when no program has the selected Id; the output then counts as off.
            ComProtocolConfig.Instance.IsOutputOn = (Pt41SpecificData.GetInstance().AppData.SelectedProgramForEditing?.StateOfZone == ZoneState.OtuputOn);
        }
        /// <summary>
        /// IsResetButtonVisible in AppWidthData reads IsUsbConnected, so its binding must be
        /// re-raised when the connection state changes.
        /// </summary>
        private void IsUsbConnectedChanged(object arg1, System.ComponentModel.PropertyChangedEventArgs arg2)
        {
            currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.IsResetButtonVisible));
        }

        /// <summary>
        /// Attached only to the zone held in oldProgramSelected. The first three branches cover
        /// inputs of AreZoneDetailElementsEnabled. The nameof expressions only produce strings, so
        /// names taken from ProgramModel and from ZoneModel are compared the same way.
        /// </summary>
        private void SelectedProgramPropChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProgramModel.WasSwitchedOffByUser))
            {
                currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.AreZoneDetailElementsEnabled));
            }
            else if (e.PropertyName == nameof(ZoneModel.IsTempManagedByKeepingTemp))
            {
                currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.AreZoneDetailElementsEnabled));
            }
            else if (e.PropertyName == nameof(ZoneModel.ConnectedDevType))
            {
                currentApp.AppData.RaisePropertyChanged(nameof(AppWidthData.AreZoneDetailElementsEnabled));
            }
            else if (e.PropertyName == nameof(ProgramModel.StateOfZone))
            {
                // Reads the selection through AppData rather than sender. Because this handler
                // follows the selected id, both refer to the same zone.
                ComProtocolConfig.Instance.IsOutputOn = (Pt41SpecificData.GetInstance().AppData.SelectedProgramForEditing.StateOfZone == ZoneState.OtuputOn);
            }
        }

        /// <summary>
        /// When the language changes, the name of every boiler or pump zone is replaced with the
        /// localized string, overwriting whatever it held. The toast appears before the two saves
        /// run one after the other.
        /// </summary>
        async void AppLanguageChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Boilers and pumps are split into separate lists, so each save writes only the zones
            // that were renamed.
            HashSet<ZoneModel> progs = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll();

            var boilers = progs.Where(x => x.ConnectedDevType == ConnectedDeviceType.Boiler).ToList();

            var pumps = progs.Where(x => x.ConnectedDevType == ConnectedDeviceType.Pump).ToList();

            foreach (ZoneModel zone in boilers)
            {
                zone.Name = SharedProjectQuamemex.LocalizationManager.Pt41Strings.Boiler;
            }
            foreach (ZoneModel zone in pumps)
            {
                zone.Name = SharedProjectQuamemex.LocalizationManager.Pt41Strings.Pump;
            }

            DialogsManager.ShowToast(SharedProjectQuamemex.LocalizationManager.Pt41Strings.LangChangedToastText);

            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(boilers);
            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemsAsync(pumps);
        }
    }
}
