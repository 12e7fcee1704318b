/*
 * Backs the device constants settings screen: each editor event or button is a lazily created
 * Command that hands one or more protocol message objects to CurrentApp.AddTaskToBeDone. Most
 * commands build their message with no arguments, so the value that goes to the device is not
 * passed from here; only the password commands give each message a character index in Param. The
 * password and service-mode commands first store the typed text in ComProtocolConfig.Instance or
 * Pt41SpecificData and only then create their messages. Factory reset is gated by a yes/no dialog.
 */
using SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;
using Xamarin.Forms;
using SharedHelpers.ExtensionMethods;
using Pt41Lib.Data;

namespace Pt41Lib.ViewModels
{
    using System;
    using System.Collections.Generic;

	using SharedProjectQuamemex.LocalizationManager;
	using Microsoft.AppCenter.Crashes;
    using Pt41Lib.Views;
    using SharedProjectQuamemex.ComProtocolBase;
    using SharedProjectQuamemex.DataSenders;
    using SharedProjectQuamemex.Helpers.NavigationHelpers;

    /// <summary>
    /// Holds no state of its own besides the cached commands; everything it reads or writes lives
    /// in CurrentApp, ComProtocolConfig.Instance, SharedConfig.Instance or Pt41SpecificData.
    /// </summary>
    public class ConstSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// True only on the desktop idiom; GoToWifiSettingsCommand does not check it, so the
        /// restriction holds only where a binding uses this property.
        /// </summary>
        public bool CanGoToWifiSettings => Device.Idiom == TargetIdiom.Desktop;

        /// <summary>
        /// Static and mutable, so the two language codes are shared by every instance, and anything
        /// added to the list shows up wherever it is bound.
        /// </summary>
        public static List<string> LanguagesPickerItems = new List<string>()
        {
            "en",
            "cs"
        };

        private Command _isNormalModeSelectedChangedCommand;
        /// <summary>
        /// Every command property follows this pattern: the getter builds the Command on first read
        /// and caches it in the backing field, so bindings always get the same instance, and the
        /// second lambda is CanExecute, which returns true, so the command is never disabled.
        /// </summary>
        public Command IsNormalModeSelectedChangedCommand
        {
            get
            {
                return _isNormalModeSelectedChangedCommand ?? (_isNormalModeSelectedChangedCommand = new Command(
                          (() =>
                          {
                              // Sends the summer-mode message when the normal-mode selection
                              // changes; nothing from the selection is passed into the message
                              // here.
                              CurrentApp.AddTaskToBeDone(new MsgRsps.SendSummerModeMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _minMinutesNumberPiTouchEndedCommand;
        public Command MinMinutesNumberPiTouchEndedCommand
        {
            get
            {
                return _minMinutesNumberPiTouchEndedCommand ?? (_minMinutesNumberPiTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new SendMinMinutesNumberPiMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _isHysteresisSelectedChangedCommand;
        public Command IsHysteresisSelectedChangedCommand
        {
            get
            {
                return _isHysteresisSelectedChangedCommand ?? (_isHysteresisSelectedChangedCommand = new Command(
                          (() =>
                          {
                              // This is the same message that HysteresisTempTouchEndedCommand
                              // sends, so toggling hysteresis and finishing a
                              // hysteresis-temperature edit produce identical tasks.
                              CurrentApp.AddTaskToBeDone(new SendHysteresisTempMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _isClipAccordingCurrentChangedCommand;
        public Command IsClipAccordingCurrentChangedCommand
        {
            get
            {
                return _isClipAccordingCurrentChangedCommand ?? (_isClipAccordingCurrentChangedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new MsgRsps.SendIsClipAccordingCurrentMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _minTempTouchEndedCommand;
        public Command MinTempTouchEndedCommand
        {
            get
            {
                return _minTempTouchEndedCommand ?? (_minTempTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new SendMinTempMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _maxTempTouchEndedCommand;
        public Command MaxTempTouchEndedCommand
        {
            get
            {
                return _maxTempTouchEndedCommand ?? (_maxTempTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new SendMaxTempMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _hysteresisTempTouchEndedCommand;
        public Command HysteresisTempTouchEndedCommand
        {
            get
            {
                return _hysteresisTempTouchEndedCommand ?? (_hysteresisTempTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new SendHysteresisTempMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

	    private Command _minMinutesNumberHystTouchEndedCommand;
	    public Command MinMinutesNumberHystTouchEndedCommand
	    {
		    get
		    {
			    return _minMinutesNumberHystTouchEndedCommand ?? (_minMinutesNumberHystTouchEndedCommand = new Command(
					    (() =>
					    {
						    CurrentApp.AddTaskToBeDone(new SendMinMinutesNumberHystMsgResp());
						}),
				    (() =>
				    {
					    return true;
				    })));
		    }
	    }

        private Command _hysteresisValveBoilerTouchEndedCommand;
        public Command HysteresisValveBoilerTouchEndedCommand
        {
            get
            {
                return _hysteresisValveBoilerTouchEndedCommand ?? (_hysteresisValveBoilerTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new MsgRsps.SendValveBoilerHystMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _piIntervalLengthTouchEndedCommand;
        public Command PiIntervalLengthTouchEndedCommand
        {
            get
            {
                return _piIntervalLengthTouchEndedCommand ?? (_piIntervalLengthTouchEndedCommand = new Command(
                          (() =>
                          {
						    // Two tasks in this order: the minimum PI minutes first, then the
						    // interval length, so every PI interval change also resends the
						    // minimum-minutes message.
						    CurrentApp.AddTaskToBeDone(new SendMinMinutesNumberPiMsgResp());
						    CurrentApp.AddTaskToBeDone(new SendPiIntervalLengthMsgResp());
					    }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _piBandwidthTouchEndedCommand;
        public Command PiBandwidthTouchEndedCommand
        {
            get
            {
                return _piBandwidthTouchEndedCommand ?? (_piBandwidthTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new SendPiBandwidthMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _tempCorrectionTouchEndedCommand;
        public Command TempCorrectionTouchEndedCommand
        {
            get
            {
                return _tempCorrectionTouchEndedCommand ?? (_tempCorrectionTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new SendTempCorrectionMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _factoryResetCommand;
        public Command FactoryResetCommand
        {
            get
            {
                return _factoryResetCommand ?? (_factoryResetCommand = new Command(
                          (async () =>
                          {
                              // The handler is an async lambda, so Command runs it without waiting
                              // and the code that calls Execute does not observe its result or
                              // exceptions.
                              if (await DialogsManager.ShowYesNoAnswer(Pt41Strings.Confirm, Pt41Strings.FactoryResetConfirmText, SharedProjectQuamemex.Helpers.DialogsManager.DialogType.Toast))
                              {
                                  // Added only when the dialog returns true; any other answer
                                  // sends nothing.
                                  CurrentApp.AddTaskToBeDone(new MsgRsps.FactoryResetMsgResp());
                              }
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _keepingTempTouchEndedCommand;
        public Command KeepingTempTouchEndedCommand
        {
            get
            {
                return _keepingTempTouchEndedCommand ?? (_keepingTempTouchEndedCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new MsgRsps.SendKeepingTempMsgResp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _setFailDataCommand;
        public Command SetFailDataCommand
        {
            get
            {
                return _setFailDataCommand ?? (_setFailDataCommand = new Command(
                          (() =>
                          {
                              CurrentApp.AddTaskToBeDone(new MsgRsps.WrongDataMsgRsp());
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _goToWifiSettingsCommand;
        public Command GoToWifiSettingsCommand
        {
            get
            {
                return _goToWifiSettingsCommand ?? (_goToWifiSettingsCommand = new Command(
                          (() =>
                          {
                              // The target item is built with doNotGoBackTo false while the call
                              // itself passes true; the two flags are separate arguments of
                              // NavigationItem and NavigateToView.
                              CurrentApp.NavigationManager.NavigateToView(new NavigationItem(typeof(WifiEtherStack), doNotGoBackTo: false), doNotGoBackTo: true);
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _isMoreConfigsSelectedChangedCommand;
        public Command IsMoreConfigsSelectedChangedCommand
        {
            get
            {
                return _isMoreConfigsSelectedChangedCommand ?? (_isMoreConfigsSelectedChangedCommand = new Command(
                          (async () =>
                          {
                              // Only informs the user when the shared flag is already set; with
                              // the flag off the command does nothing, and it never changes the
                              // flag.
                              if (SharedProjectQuamemex.CustomTypes.SharedConfig.Instance.IsMoreConfigsEnabled)
                              {
                                  await DialogsManager.ShowOkMessage("", Pt41Strings.MoreConfigsEnabledText, SharedProjectQuamemex.Helpers.DialogsManager.DialogType.Toast);
                              }
                          }),
                      (() =>
                      {
                          return true;
                      })));
            }
        }

        private Command _changePasswordCommand;
        public Command ChangePasswordCommand
        {
            get
            {
                // The new password goes out one character a message, positions 0 to 5.
                return _changePasswordCommand ?? (_changePasswordCommand = new Command(
                          (async () =>
                          {
                              // The prompt is prefilled with the last password the user set and
                              // passes 6 as its length, matching the six messages below; a null
                              // result ends the command with nothing stored or sent.
                              var password = await DialogsManager.PromptAsync(Pt41Strings.ChangePassword, ComProtocolConfig.Instance.DevicePasswordSetByUser, "", DialogsManager.DialogType.EntryTypeText, 6);
                              if (password == null)
                              {
                                  return;
                              }

                              // Stored before the messages are created because each
                              // SendPasswordMsgResp carries only its index in Param; an empty
                              // string is not null, so it is stored and six messages still go out.
                              ComProtocolConfig.Instance.DevicePasswordSetByUser = password;
                              for (int i = 0; i < 6; i++)
                              {
                                  CurrentApp.AddTaskToBeDone(new MsgRsps.SendPasswordMsgResp { Param = i });
                              }
                          })));
            }
        }

        private Command _enterServiceModeCommand;
        public Command EnterServiceModeCommand
        {
            get
            {
                // The typed password is checked against the one read from the device at connect,
                // shaped to 4 characters as the connection check does.
                return _enterServiceModeCommand ?? (_enterServiceModeCommand = new Command(
                          (async () =>
                          {
                              // The prompt starts empty with a length of 4; a null result leaves
                              // the stored passwords and the service-mode flag as they were.
                              var password = await DialogsManager.PromptAsync(Pt41Strings.EnterServiceMode, "", "", DialogsManager.DialogType.EntryTypeText, 4);
                              if (password == null)
                              {
                                  return;
                              }

                              var appData = Pt41SpecificData.GetInstance().AppWidthDataNotGen;
                              // Kept even when the check below fails.
                              appData.ServicePasswordSetByUser = password;
                              // Overwrites IsInServiceMode on every attempt, so a wrong entry also
                              // turns service mode off if it was on.
                              ComProtocolConfig.Instance.IsInServiceMode = string.Equals(appData.ServicePasswordFromDevice, password.GetSubstringWithLength(4, (char)ProtocolConstants.DataPadding));
                              if (!ComProtocolConfig.Instance.IsInServiceMode)
                              {
                                  // Shown only on a mismatch; a correct entry gets no confirmation
                                  // here.
                                  DialogsManager.ShowError(Pt41Strings.Error);
                              }
                          })));
            }
        }

        private Command _changeServicePasswordCommand;
        public Command ChangeServicePasswordCommand
        {
            get
            {
                // Sent one character a message, positions 0 to 3; kept as the device's password.
                return _changeServicePasswordCommand ?? (_changeServicePasswordCommand = new Command(
                          (async () =>
                          {
                              // Unlike ChangePasswordCommand there is no prefill; a null result
                              // cancels with nothing stored or sent.
                              var password = await DialogsManager.PromptAsync(Pt41Strings.ChangeServicePassword, "", "", DialogsManager.DialogType.EntryTypeText, 4);
                              if (password == null)
                              {
                                  return;
                              }

                              var appData = Pt41SpecificData.GetInstance().AppWidthDataNotGen;
                              appData.ServicePasswordSetByUser = password;
                              // Written locally before any message goes out, so
                              // EnterServiceModeCommand accepts the new password at once, whether
                              // or not the device takes it.
                              appData.ServicePasswordFromDevice = password.GetSubstringWithLength(4, (char)ProtocolConstants.DataPadding);
                              for (int i = 0; i < 4; i++)
                              {
                                  CurrentApp.AddTaskToBeDone(new MsgRsps.SendServicePasswordMsgResp { Param = i });
                              }
                          })));
            }
        }
    }
}
