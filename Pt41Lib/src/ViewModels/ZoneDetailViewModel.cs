/*
 * Handles edits on the detail page of the zone currently selected for editing in the app data.
 * Each change command updates that zone, queues the matching device message (flags, manual
 * settings or auto settings) and saves the zone through the zone repository. Plus and minus step
 * the desired temperature by 0.5 within the protocol's range. For zones whose temperature is
 * managed in keeping-temp mode, the lower limit is 3, and TemperatureSetEndedCommand neither sends
 * nor saves.
 */
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using Pt41Lib.MsgRsps;
using Pt41Lib.Views;
using SharedProjectQuamemex;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.Helpers.NavigationHelpers;
using System;
using Xamarin.Forms;

namespace Pt41Lib.ViewModels
{
    public class ZoneDetailViewModel : ViewModelBase
    {
        private Command _TappedOnEnabledGraphCommand;

        /// <summary>
        /// Gives the lower limit for the desired temperature of the zone selected for editing: 3 in
        /// keeping-temp mode, otherwise the protocol's TempRangeMin.
        /// </summary>
        public double GetMinTemp(ZoneModel zone)
        {
            if (CurrentApp.AppData.SelectedProgramForEditing.IsTempManagedByKeepingTemp)
            {
                return 3;    //The minimum temperature is 3 when a zone thermostat is regulating by keeping temeperture mode. [desired temp must be greater 3.0]
            }
            else
            {
                return ComProtocolConfig.Instance.TempRangeMin;
            }
        }

        public Command TappedOnEnabledGraphCommand
        {
            get
            {
                return _TappedOnEnabledGraphCommand ?? (_TappedOnEnabledGraphCommand = new Command(
                    () =>
                    {
                        CurrentApp.NavigationManager.NavigateToView(new NavigationItem(typeof(ZonesMainListScroll), typeof(ProgramDetailView), false, false), true);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _zoneDevTypeChangedCommand;

        public Command ZoneDevTypeChangedCommand
        {
            get
            {
                return _zoneDevTypeChangedCommand ?? (_zoneDevTypeChangedCommand = new Command(
                    async () =>
                    {
                        // Queues the flags message for all zones and saves the zone. Only after
                        // the save finishes does it refresh which page elements are enabled.
                        CurrentApp.AddTaskToBeDone(new SendAllZonesFlagsMsgResp());
                        await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(CurrentApp.AppData.SelectedProgramForEditing);
                        CurrentApp.ActualiseAreZoneDetailPageElementsEnable();
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _temperatureSetEndedCommand;

        public Command TemperatureSetEndedCommand
        {
            get
            {
                return _temperatureSetEndedCommand ?? (_temperatureSetEndedCommand = new Command(
                    async () =>
                    {
                        if (CurrentApp.AppData.SelectedProgramForEditing.IsTempManagedByKeepingTemp) //if keeping temp. we dont want to do anything, because all data come from zones manager.
                        {
                            return;
                        }

                        // In manual mode the desired temperature is copied into ManuTemp and the
                        // manual settings of all zones are queued; otherwise the auto settings are
                        // queued. The zone is saved in both cases.
                        if (CurrentApp.AppData.SelectedProgramForEditing.IsManuMode)
                        {
                            CurrentApp.AppData.SelectedProgramForEditing.ManuTemp = CurrentApp.AppData.SelectedProgramForEditing.DesiredTemp;
                            CurrentApp.AddTaskToBeDone(new SendAllZonesManuMsgResp());
                        }
                        else
                        {
                            CurrentApp.AddTaskToBeDone(new SendAllZonesAutoMsgResp(false));
                        }

                        await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(CurrentApp.AppData.SelectedProgramForEditing);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _isOnChangedCommand;

        public Command IsOnChangedCommand
        {
            get
            {
                return _isOnChangedCommand ?? (_isOnChangedCommand = new Command(
                    async () =>
                    {
                        // Enabled states are refreshed before anything is sent, so the page reacts
                        // to the switch at once. Unlike the other commands, the flags message here
                        // is queued with a second argument of true.
                        CurrentApp.ActualiseAreZoneDetailPageElementsEnable();
                        CurrentApp.AddTaskToBeDone(new SendAllZonesFlagsMsgResp(), true);

                        await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(CurrentApp.AppData.SelectedProgramForEditing);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _isManuChangedCommand;

        public Command IsManuChangedCommand
        {
            get
            {
                return _isManuChangedCommand ?? (_isManuChangedCommand = new Command(
                    async () =>
                    {
                        // Flags are queued in both directions. Leaving manual mode also saves the
                        // zone and queues the auto settings, and then the zone is saved again at
                        // the end.
                        CurrentApp.AddTaskToBeDone(new SendAllZonesFlagsMsgResp());

                        if (!CurrentApp.AppData.SelectedProgramForEditing.IsManuMode)
                        {
                            await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(CurrentApp.AppData.SelectedProgramForEditing);
                            CurrentApp.AddTaskToBeDone(new SendAllZonesAutoMsgResp(false));
                        }

                        await Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(CurrentApp.AppData.SelectedProgramForEditing);
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }


        private Command _minusPressedCommand;

        public Command MinusPressedCommand
        {
            get
            {
                return _minusPressedCommand ?? (_minusPressedCommand = new Command(
                    () =>
                    {
                        // Example with a minimum of 5: desired 5.5 steps to 5.0, while desired 5.2
                        // stays at 5.2 because 4.7 would fall below the limit.
                        if (CurrentApp.AppData.SelectedProgramForEditing.DesiredTemp - 0.5 >= ComProtocolConfig.Instance.TempRangeMin)
                        {
                            CurrentApp.AppData.SelectedProgramForEditing.DesiredTemp -= 0.5;
                        }
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }

        private Command _plusPressedCommand;

        public Command PlusPressedCommand
        {
            get
            {
                return _plusPressedCommand ?? (_plusPressedCommand = new Command(
                    () =>
                    {
                        // Example with a maximum of 30: desired 29.5 steps to 30.0, while 29.8
                        // stays because 30.3 would exceed the limit. Neither plus nor minus queues
                        // a message or saves; TemperatureSetEndedCommand does that.
                        if (CurrentApp.AppData.SelectedProgramForEditing.DesiredTemp + 0.5 <= ComProtocolConfig.Instance.TempRangeMax)
                        {
                            CurrentApp.AppData.SelectedProgramForEditing.DesiredTemp += 0.5;
                        }
                    },
                    () =>
                    {
                        return true;
                    }));
            }
        }
    }
}
