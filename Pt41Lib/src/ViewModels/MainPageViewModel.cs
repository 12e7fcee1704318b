/*
 * Holds the main-page commands for zone programs: opening settings, renaming the program being
 * edited, copying its week to other zones, copying one day to other days, and toggling
 * keep-temperature management. Each editing command changes models held in CurrentApp.AppData and
 * saves them through the Pt41SpecificData repositories. It then hands protocol messages to
 * CurrentApp.AddTaskToBeDone so the device receives the new data. Each command is built lazily in
 * its property getter, so repeated reads share one instance. ShouldGoToZoneDetail and
 * GetPossibleZonesToBeDisplayed decide which zones can be opened or offered as copy targets.
 */
using System;
using Xamarin.Forms;

//sekce pro alias namespaces
using MsgsRspsNamespace = SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using ConsAndHelpersNamespace = SharedProjectQuamemex.SharedConstants;
using NavigationNamespace = SharedProjectQuamemex.Helpers.NavigationHelpers;
using ComProtConfigNamespace = SharedProjectQuamemex.ComProtocolBase;
using DataClassesNamespace = SharedProjectQuamemex.QuamemexModels;
using WifiEtherNewProtDataNamespace = SharedProjectQuamemex.WifiEtherNewProtocolStd;
using ComProtoNamespace = SharedProjectQuamemex.ComProtocolBase;
using ElbocRepositoryNamesapce = SharedProjectQuamemex.RepositoriesAsync;
using System.Linq;
using System.Collections.Generic;

using MsgRspsNamespace = Pt41Lib.MsgRsps;
using ModelsNamespace = Pt41Lib.AppSpecificClases;
using DataNamespace = Pt41Lib.Data;
using ViewsNamespace = Pt41Lib.Views;
using QuamemexDataPackage = SharedProjectQuamemex.WifiEtherNewProtocolStd.WifiEtherConfig;
using QuamemexProtocol = SharedProjectQuamemex.WifiEtherProtocolStd;
using ViewsNamespaceQuamemex = SharedProjectQuamemex.Views;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.WifiEtherProtocolStd;

namespace Pt41Lib.ViewModels
{
	public class MainPageViewModel : ViewModelBase
	{
		public MainPageViewModel()
		{
		}

		#region commandAndMethods

		/// <summary>
		/// A Sensor zone always opens; a None zone opens only in service mode; a null zone or any
		/// other device type never opens. For example, a None zone outside service mode returns
		/// false.
		/// </summary>
		public bool ShouldGoToZoneDetail(ModelsNamespace.ZoneModel selectedZone)
		{
			if (selectedZone == null)
			{
				return false;
			}

			if (selectedZone.ConnectedDevType == ModelsNamespace.ConnectedDeviceType.Sensor)
			{
				return true;
			}
			else
			{
				if (SharedProjectQuamemex.ComProtocolBase.ComProtocolConfig.Instance.IsInServiceMode)
				{
					if (selectedZone.ConnectedDevType == ModelsNamespace.ConnectedDeviceType.None)
					{
						return true;
					}
				}
			}

			return false;
		}

		Command _goToSettingsCommand;
		public Command GoToSettingsCommand
		{
			get { return _goToSettingsCommand ?? (_goToSettingsCommand = new Command(() =>
				       {
					       var showList = false;

					       // The first type is passed with SettingsView, and showList is false.
					       var settingsItem = new NavigationNamespace.NavigationItem(typeof(Pt41Lib.Views.ZonesMainListScroll), typeof(Pt41Lib.Views.SettingsView),showList,false);

					       CurrentApp.NavigationManager.NavigateToView(settingsItem, true);
				       },()=>{return true;})); }
		}

		Command _renameCommand;
		public Command RenameZoneCommand
		{
			get { return _renameCommand ?? (_renameCommand = new Command(async () =>
				{
					
					//first get new name

					if (CurrentApp.AppData.SelectedProgramForEditing == null)
					{
						// Without a program being edited there is nothing to rename, so no prompt
						// is shown.
						return;
					}

					// The prompt is pre-filled with the current name and limited to MaxNameLength
					// characters.
					var	newName = await SharedProjectQuamemex.Helpers.DialogsManager.PromptAsync(SharedProjectQuamemex.LocalizationManager.Pt41Strings.Rename,CurrentApp.AppData.SelectedProgramForEditing.Name,"", SharedProjectQuamemex.Helpers.DialogsManager.DialogType.TextBox, SharedProjectQuamemex.SharedConstants.SharedDataConstants.MaxNameLength);

					// Only a null result skips the rename; an empty string passes this check and
					// is saved as the name.
					if (newName != null)
					{
						CurrentApp.AppData.SelectedProgramForEditing.Name = newName;

						await DataNamespace.Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(CurrentApp.AppData.SelectedProgramForEditing);


						// Raised by hand so that bindings to Title pick up the new name.
						DataNamespace.Pt41SpecificData.GetInstance().AppWidthDataNotGen.RaisePropertyChanged("Title");
					}
				}, () =>
				   {
					   return true;
				   })); }
		}


		Command _copyZoneCommand;
		public Command CopyZoneCommand
		{
			get { return _copyZoneCommand ?? (_copyZoneCommand = new Command(async () =>
				{
					if (CurrentApp.AppData.SelectedProgramForEditing != null)
					{
						// Candidates are sensor zones within the connected count, excluding the
						// currently selected program's id.
						var zones = GetPossibleZonesToBeDisplayed();
						//kopiruju dny weekly na správné deviceky

						List<ModelsNamespace.ZoneModel> copyTo = await SharedProjectQuamemex.Helpers.DialogsManager.DisplayActionSheetMultipleItems<ModelsNamespace.ZoneModel>(SharedProjectQuamemex.LocalizationManager.Pt41Strings.CopyProgramTitle, zones, (zone) =>
						   {
							   return zone.Name;
						   }, null);

						// A null result from the sheet means nothing is copied or sent.
						if (copyTo != null)
						{

							foreach (var copyZone in copyTo)
							{
								CurrentApp.AppData.SelectedProgramForEditing.CopyDayDataTo(copyZone);


								//musim ulozit i TimeTempEntryes
								await DataNamespace.Pt41SpecificData.GetInstance ().Repositories.TimeTempRepository.SaveItemsAsync (copyZone.DayDatas.SelectMany (x => x.TimeTemperatureEntryes).ToList ());

								copyZone.ProgramCouldHaveChanged();

								// One day-data message is queued per target zone, with -1 as the
								// second argument.
								CurrentApp.AddTaskToBeDone(new SharedProjectQuamemex.ComProtocolBase.MsgRsps.SendDayDataMsgResp(copyZone,-1), true);

							}
								
							//pres jeden hromadny dotaz, abych zajistil, ze se mi odeslou nejdriv kompletni data a poto, az nyni
							CurrentApp.AddTaskToBeDone(new Pt41Lib.MsgRsps.SendAllZonesAutoMsgResp(false), false);

						}

					}
				}, () =>
				   {
					   return true;
				   })); }
		}



		/// <summary>
		/// Keeps zones that are Sensor type, have an Id no greater than ConnectedZonesCount, and do
		/// not have SelectedProgramId. For example, with a count of 4 and selected id 2, sensor
		/// zones 1, 3 and 4 are returned.
		/// </summary>
		public List<ModelsNamespace.ZoneModel> GetPossibleZonesToBeDisplayed()
		{
			return Data.Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().Where(x => x.ConnectedDevType == Pt41Lib.AppSpecificClases.ConnectedDeviceType.Sensor && x.Id <= DataNamespace.Pt41Config.Instance.ConnectedZonesCount && x.Id != ComProtoNamespace.ComProtocolConfig.Instance.SelectedProgramId).ToList();
		}

		Command _CopyDayCommand;
		public Command CopyDayCommand
		{
			get { return _CopyDayCommand ?? (_CopyDayCommand = new Command(async () =>
				{
						// Every day of the edited program except the selected one is a candidate,
						// matched by Id; for example, selecting day 3 of seven leaves six choices.
						var copyToCandidates = CurrentApp.AppData.SelectedProgramForEditing.DayDatas.Where (x => x.Id != CurrentApp.AppData.SelectedDayData.Id).ToList ();

						List<DataClassesNamespace.DayDataModel> copyTo = await  SharedProjectQuamemex.Helpers.DialogsManager.DisplayActionSheetMultipleItems<DataClassesNamespace.DayDataModel> (SharedProjectQuamemex.LocalizationManager.Pt41Strings.CopyDayToTitle, copyToCandidates, (model)=> { return model.DayText;}, null);

						if (copyTo == null)
						{
							return;
						}

						foreach (DataClassesNamespace.DayDataModel d in copyTo)
						{
							CurrentApp.AppData.SelectedDayData.CopyTimeTempsTo(d);
						}

						//musim ulozit i TimeTempEntryes
						await DataNamespace.Pt41SpecificData.GetInstance ().Repositories.TimeTempRepository.SaveItemsAsync (copyTo.SelectMany (x => x.TimeTemperatureEntryes).ToList ());

						// The whole edited program is sent, not just the changed days, and the
						// all-zones message follows it.
						CurrentApp.AddTaskToBeDone (new  SharedProjectQuamemex.ComProtocolBase.MsgRsps.SendDayDataMsgResp (CurrentApp.AppData.SelectedProgramForEditing, -1), true);
						CurrentApp.AddTaskToBeDone(new Pt41Lib.MsgRsps.SendAllZonesAutoMsgResp(false), false);

						CurrentApp.AppData.SelectedProgramForEditing.ProgramCouldHaveChanged();

				}, () =>
				   {
					   return true;
				   })); }
		}

		#region mouseManagedChannels



		Command<ModelsNamespace.ZoneModel> _IsManagedByKeepingChangedCommand;
		public Command<ModelsNamespace.ZoneModel> IsManagedByKeepingChangedCommand
		{
			get { return _IsManagedByKeepingChangedCommand ?? (_IsManagedByKeepingChangedCommand = new Command<ModelsNamespace.ZoneModel>(IsManagedByKeepingChangedCommandExecute, IsManagedByKeepingChangedCommandCanExecute)); }
		}

		bool IsManagedByKeepingChangedCommandCanExecute(ModelsNamespace.ZoneModel param)
		{
			return true;
		}

		/// <summary>
		/// Flips the zone's keeping temperature (the switch does not write back), sends the zone
		/// modes and flags, saves the zone, then refreshes state and the enabled state of
		/// detail-page controls; a null zone is ignored.
		/// </summary>
		async void IsManagedByKeepingChangedCommandExecute(ModelsNamespace.ZoneModel zone)
		{
			if (zone != null)
			{
				// The flipped value is what the following messages and save use.
				zone.IsTempManagedByKeepingTemp = !zone.IsTempManagedByKeepingTemp;


				CurrentApp.AddTaskToBeDone(new MsgRspsNamespace.SendAllZonesAutoMsgResp (false), false);
				CurrentApp.AddTaskToBeDone(new MsgRspsNamespace.SendAllZonesFlagsMsgResp(), true);
				// Awaited before the state refresh and enable update, so those run after the zone
				// is stored.
				await DataNamespace.Pt41SpecificData.GetInstance().Repositories.ZoneRepository.SaveItemAsync(zone);
				GetCurrentState();
				CurrentApp.ActualiseAreZoneDetailPageElementsEnable();
			}
		}

		#endregion mouseManagedchannels

		#endregion commands




	}
}
