/*
 * Drives a Wi-Fi network picker for the device: it fetches the network list, records the user's
 * choice or a typed SSID, and then sends the encoding and SSID. ActualiseNetworkListCommand clears
 * any selection and then fills FoundNetworks from the device's response. Choosing a network
 * through NetworkSelectedCommand sets SelectedNetwork, which saves the chosen coding and marks an
 * SSID as chosen. NextPressedCommand then sends the encoding before the SSID and opens the
 * password view only if the SSID message succeeds.
 */
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using System;
using System.Collections.Generic;
using ElbNamespace = SharedProjectQuamemex;
using WifiEtherNewProtocolStdNamespace = SharedProjectQuamemex.WifiEtherNewProtocolStd;
using ViewsNamespace = Pt41Lib.Views;
using ComProtMsgRspNamespace = SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using ModelsNamespace = Pt41Lib.AppSpecificClases;
using System.Linq;
using SharedProjectQuamemex.WifiEtherNewProtocolStd.Models;
using SharedProjectQuamemex.Helpers.ComProtocolHelpers;

namespace Pt41Lib.ViewModels
{
	public class FindNetworksOldProtocolViewModel : ViewModelBase
	{
		List<WifiEtherModel> _foundNetworks;
		/// <summary>
		/// Replaced as a whole list on each successful refresh, so the items in it are whatever the
		/// parser returned for the last response.
		/// </summary>
		public List<WifiEtherModel> FoundNetworks { get { return _foundNetworks; } set{ Set (ref _foundNetworks, value); }}

		bool _wasSsidSelected;
		/// <summary>
		/// Set by a network choice or a non-empty manual SSID; clearing SelectedNetwork to null
		/// does not reset it.
		/// </summary>
		public bool WasSsidSelected {get{ return _wasSsidSelected; }set{Set(ref _wasSsidSelected, value);}}

		WifiEtherModel _selectedNetwork;
		public WifiEtherModel SelectedNetwork {
			get { return _selectedNetwork;}
			set {
				// The flag and the coding save run only for a non-null value, so the null assigned
				// before a refresh clears the selection without touching saved coding.
				Set (ref _selectedNetwork, value);

				if (value != null) {
					WasSsidSelected = true;

					CodingHelper.SaveCoding(value.SelectedCoding);
				}
			}
		}

		#region Commands

		Xamarin.Forms.Command<WifiEtherModel> _networkSelectedCommand;
		public Xamarin.Forms.Command<WifiEtherModel>  NetworkSelectedCommand
		{
			// Created once on first read; later reads return the same command instance.
			get { return _networkSelectedCommand ?? (_networkSelectedCommand = new Xamarin.Forms.Command<WifiEtherModel>(NetworkSelectedCommandExecute, NetworkSelectedCommandCanExecute)); }
		}

		private bool NetworkSelectedCommandCanExecute(WifiEtherModel param)
		{
			return true;
		}

		private void NetworkSelectedCommandExecute(WifiEtherModel param)
		{
			// Only items present in the current list are accepted, so a null parameter or a
			// network from an older list is ignored.
			if (FoundNetworks != null && FoundNetworks.Contains(param)) {
				SelectedNetwork = param;

				CurrentApp.WifiEtherConfig.Ssid = param.SSID;
			}
		}

		Xamarin.Forms.Command _actualiseNetworkListCommand;
		public Xamarin.Forms.Command ActualiseNetworkListCommand
		{
			get { return _actualiseNetworkListCommand ?? (_actualiseNetworkListCommand = new Xamarin.Forms.Command(async () =>
				{
					// Done before the request is sent, so a failed refresh still leaves nothing
					// selected while the old list stays shown.
					SelectedNetwork = null;//to prevent previous selected network even if we "got" new nets

					ElbNamespace.Helpers.DialogsManager.MyShowLoading(ElbNamespace.LocalizationManager.Pt41Strings.ActualiseNetworkList);

					CurrentApp.AddTaskToBeDone(new ElbNamespace.WifiEtherProtocolStd.MsgRsps.GetNetworksWifiEtherMsgResp()
						{
							ActionWhenDone = (data) =>
							{
								// On a failed message FoundNetworks keeps its previous contents
								// and no success dialog appears.
								if (data.IsMsgOk)
								{
									FoundNetworks = FoundNetworkParser.LoadWifiEtherListFromBytesRM04(data.Response);
									ElbNamespace.Helpers.DialogsManager.ShowSuccess(ElbNamespace.LocalizationManager.Pt41Strings.NetworksFound);
								}

								// Outside the IsMsgOk check, so the loading dialog closes whether
								// the request succeeded or not.
								ElbNamespace.Helpers.DialogsManager.MyHideLoading();

							}
						}, true);

				}, () => { return true; })); }
		}


		Xamarin.Forms.Command _nextPressedCommand;
		public Xamarin.Forms.Command NextPressedCommand
		{
			get { return _nextPressedCommand ?? (_nextPressedCommand = new Xamarin.Forms.Command(async () =>
				{
					ElbNamespace.Helpers.DialogsManager.MyShowLoading(ElbNamespace.LocalizationManager.Pt41Strings.Saving);

					//first send coding, even if it was not changed
					CurrentApp.AddTaskToBeDone(new ElbNamespace.WifiEtherProtocolStd.MsgRsps.SendWifiEncodingWifiEtherMsgResp(), false);

					// Handed over after the encoding message; the loading dialog opened above is
					// closed only in this message's callback.
					CurrentApp.AddTaskToBeDone(new ElbNamespace.WifiEtherProtocolStd.MsgRsps.SendWifiSSIDWifiEtherMsgResp(){
							ActionWhenDone = (data) =>
							{
								ElbNamespace.Helpers.DialogsManager.MyHideLoading();

								if (data.IsMsgOk)
								{
									// Navigation happens only when the SSID message reports
									// success; on failure the user stays on this page with the
									// dialog already closed.
									CurrentApp.NavigationManager.NavigateToView(typeof(ViewsNamespace.WifiEtherOldProtocolPasswordView), true,false);
								}

							}
						}, true);

				}, () => { return true; })); }
		}


		Xamarin.Forms.Command _setSsidManuallyCommand;
		public Xamarin.Forms.Command SetSSIDManuallyCommand
		{
			get { return _setSsidManuallyCommand ?? (_setSsidManuallyCommand = new Xamarin.Forms.Command(async () =>
				{
					// The prompt starts empty and has a length limit of int.MaxValue.
					string ssid = await ElbNamespace.Helpers.DialogsManager.PromptAsync(ElbNamespace.LocalizationManager.Pt41Strings.SetSSIDOfNetwork, "", ElbNamespace.LocalizationManager.Pt41Strings.SSID, ElbNamespace.Helpers.DialogsManager.DialogType.TextBox, int.MaxValue, false, false);

					// A cancelled or empty entry leaves the stored SSID and WasSsidSelected
					// unchanged.
					if (!String.IsNullOrEmpty(ssid))
					{
						// A manual SSID does not change SelectedNetwork, so the coding saved from
						// an earlier choice stays in place.
						ElbNamespace.WifiEtherNewProtocolStd.WifiEtherConfig.Instance.Ssid = ssid;
						WasSsidSelected = true;
					}

				}, () => { return true; })); }
		}
		#endregion
	}
}
