/*
 * Drives the main settings menu: one command connects to a pre-converter device through the USB
 * sender and then routes to a setup view chosen by device type, and two commands open sub-pages
 * inside SettingsView. NavigateToCorrectViewIfConnected is the shared routing step, called both
 * before connecting and from the connect callback, and it does nothing while no Wi-Fi/Ethernet
 * device is connected.
 */
using Microsoft.AppCenter.Analytics;
using Pt41Lib.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.DataSenders;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace Pt41Lib.ViewModels
{
    using Microsoft.AppCenter.Crashes;
    using System;

	using SharedProjectQuamemex.LocalizationManager;
    using SharedProjectQuamemex.Helpers.NavigationHelpers;
    using Pt41Lib.Views;
    using SharedProjectQuamemex.CustomTypes;
    using Xamarin.Forms;
    using Pt41Lib.ViewModels;

    public class SettingsViewModel : ViewModelBase
    {
        #region Properties

        private Command _networkDetailPressedCommand;
        public Command NetworkDetailPressedCommand
        {
            get
            {
                return _networkDetailPressedCommand ?? (_networkDetailPressedCommand = new Command(
                          async () =>
                          {
                              // Cancelling the OK/Cancel dialog ends the command before any
                              // navigation or connection.
                              if (!await DialogsManager.ShowOkCancelMessage(Pt41Strings.Connect, Pt41Strings.ConnectPreConverter))
                                  return;

							  NavigateToCorrectViewIfConnected();
							  // If a device is already connected, the routing call above has
							  // already navigated, so Connect is skipped.
							  if(CurrentApp.WifiEtherConfig.IsWifiEtherDeviceConnected)
							  {
								  return;
							  }

							  // Connect is given the globally registered IUsbDataSender; its
							  // callback routes again when data arrives and hides the loading
							  // indicator even when routing finds no connection.
							  await Connect(false, true, DependencyService.Get<IUsbDataSender>(DependencyFetchTarget.GlobalInstance), (MsgRespWithData data) =>
							  {
								  NavigateToCorrectViewIfConnected();
								  DialogsManager.MyHideLoading();
							  });
	                          return;
                          }));
            }
        }

        public void NavigateToCorrectViewIfConnected()
        {
            // With no connected device the method returns without navigating.
            if (CurrentApp.WifiEtherConfig.IsWifiEtherDeviceConnected)
            {
                // dtUsbWifi and dtWifiOverAp go to the Wi-Fi/Ethernet selection view and every
                // other type goes to the network search view; both calls pass doNotGoBackTo true
                // and clearHistory true.
                if (CurrentApp.WifiEtherConfig.PreDeviceTypee == WifiEtherConfig.PreDeviceType.dtUsbWifi || CurrentApp.WifiEtherConfig.PreDeviceTypee == WifiEtherConfig.PreDeviceType.dtWifiOverAp)
                    CurrentApp.NavigationManager.NavigateToView(typeof(WifiOrEtherSelectOldProtocolView), doNotGoBackTo: true, clearHistory: true);
                else
                    CurrentApp.NavigationManager.NavigateToView(typeof(FindNetworksOldProtocolView), doNotGoBackTo: true, clearHistory: true);
            }
            return;
        }

        private Command _constantsSettingPressedCommand;
        public Command ConstantsSettingPressedCommand
        {
            get
            {
                return _constantsSettingPressedCommand ?? (_constantsSettingPressedCommand = new Command(() =>
                          {
                              // When the current main view is not SettingsView, one back step is
                              // taken before opening the page; ConstSettingsView is then shown as
                              // the inner view of SettingsView with history cleared.
                              if (CurrentApp.NavigationManager.CurrentlyShownItem.TypeOfMainView != typeof(SettingsView))
                                  CurrentApp.NavigationManager.OnBack(false);
                              CurrentApp.NavigationManager.NavigateToView(typeof(SettingsView), typeof(Pt41Lib.Views.ConstSettingsView), doNotGoBackTo: false, clearHistory: true);
                          }));
            }
        }

        private Command _aboutPressedCommand;
        public Command AboutPressedCommand
        {
            get
            {
                return _aboutPressedCommand ?? (_aboutPressedCommand = new Command(() =>
                          {
                              // Same sequence as ConstantsSettingPressedCommand, with
                              // AboutDeviceView as the inner view.
                              if (CurrentApp.NavigationManager.CurrentlyShownItem.TypeOfMainView != typeof(SettingsView))
                                  CurrentApp.NavigationManager.OnBack(false);
                              CurrentApp.NavigationManager.NavigateToView(typeof(SettingsView), typeof(AboutDeviceView), doNotGoBackTo: false, clearHistory: true);
                          }));
            }
        }
    }
    #endregion
}
