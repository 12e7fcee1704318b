/*
 * Supplies the base sender with three lists of device messages: settings pushed in normal mode,
 * settings pushed only in service mode, and requests that read the whole configuration back. Each
 * list property builds a new list on every get, so it reflects the zone repository and the device
 * clock at that moment. Sending is handed to the current App through RaiseDoTasksAsyncAction. When
 * the device clock looks unreliable, the read list also pushes automatic zone temperatures with a
 * reset flag.
 */
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using Pt41Lib.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps;
using SharedProjectQuamemex.QuamemexModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace Pt41Lib
{
    public class Pt41AllConfigHelper : AllConfigSenderBase
    {
        /// <summary>
        /// Returns true when the time message reports nothing to send. Otherwise it compares the
        /// device time with local time: 10 minutes apart gives true, 3 minutes apart gives false,
        /// and the 8 minute limit itself gives false.
        /// </summary>
        public bool ShouldResetTemporaryAutotemps()
        {
            if (new GetCurrentTimeMsgRsp().ShouldSendTheData)
            {
                //if date/time difference from now is more than few min
                if (Math.Abs(ComProtocolConfig.Instance.TimeFromDevice.Ticks - DateTime.Now.Ticks) > TimeSpan.FromMinutes(8).Ticks)
                {
                    return true;
                }
                return false;
            }

            return true;
            
        }

        App _currentApp;
        public Pt41AllConfigHelper() : base()
        {
            
            // The cast throws if Application.Current is not an App. A null Application.Current
            // leaves _currentApp null, and the delegate getter below would then fail.
            _currentApp = (App)Application.Current;
        }


        public override Func<HashSet<MsgRespWithData>, Task> RaiseDoTasksAsyncAction
        {
            get
            {
                // Each get returns a delegate bound to the stored App instance, not to whatever
                // Application.Current is later.
                return _currentApp.RaiseDoTasksAsync;
            }
        }

        public override List<MsgRespWithData> SendAllDataToDeviceNoServiceModeMessages { 
            get
            {
                // Zone auto temperatures go out without resetting temporary values. Resetting
                // happens only in the read list.
                var toRet = new List<MsgRespWithData>()
                {
                    new SendKeepingTempMsgResp(),
                    new SendSummerModeMsgResp(),
             
     
                    new TimeMessageMsgResp(),

                    new SendAllZonesManuMsgResp(),

                    new SendAllZonesAutoMsgResp(shouldResetTemporaryTemp:false)
                };

                // Adds one day-data message per zone in the repository, so an empty repository
                // adds none.
                foreach (var zone in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
                {
                    // -1 sends all seven days, one frame each.
                    toRet.Add(new SendDayDataMsgResp(zone, -1));
                }



                return toRet;
            }
        }
        public override List<MsgRespWithData> SendAllDataToDeviceServiceModeOnlyMessages { 
            get
            {

                return new List<MsgRespWithData>()
                {

                new SendIsClipAccordingCurrentMsgResp(),

                new SendMinMinutesNumberHystMsgResp(),
                new SendHysteresisTempMsgResp(),

                new SendMaxTempMsgResp(),
                new SendMinTempMsgResp(),

                new SendMinMinutesNumberPiMsgResp(),
                new SendPiBandwidthMsgResp(),
                new SendPiIntervalLengthMsgResp(),
                new SendTempCorrectionMsgResp(),
                new SendValveBoilerHystMsgResp(),
                new SendAllZonesFlagsMsgResp()
                };
            }
        }


        public override List<MsgRespWithData> GetAllDataFromDeviceMessages {
            get
            {
                var toRet = new List<MsgRespWithData>()
                {

                new GetPiIntervalLengthMsgResp(),

                new GetIsClipAccordingCurrentMsgResp(),

                new GetHysteresisTemperatureMsgResp(),

                new GetKeepingTempMsgResp(),

                new GetMaxTempMsgResp(),
                new GetMinTempMsgResp(),

                new GetMinMinutesNumberHysteresisMsgResp(),
                new GetMinMinutesNumberPiMsgResp(),
                new GetPiBandwidthMsgResp(),
                new GetSummerModeMsgResp(),

                new GetTempCorrectionMsgResp(),

                new GetValveBoilerHystMsgResp(),


                new GetFirmwareVersionMsgResp(),


                };

                // Param runs from 1 to 32 inclusive, adding 32 day-data requests.
                for (int i = 1; i <= 32; i++)
                {
                    toRet.Add(new GetDayDataMsgResp { Param = i });
                }

                toRet.Add(new GetAllZonesManuMsgResp());
                toRet.Add(new GetAllZonesCurrentTempMessageMsgResp());
                toRet.Add(new GetAllZonesTenthsFlagsMessageMsgResp());
                toRet.Add(new GetAllZonesFlagsMessageMsgResp());

                // Evaluated on every get, so the reset depends on the device time known at that
                // moment.
                if (ShouldResetTemporaryAutotemps())
                {
                    // Placed before GetAllZonesAutoMsgResp in the list.
                    toRet.Add(new SendAllZonesAutoMsgResp(shouldResetTemporaryTemp: true));
                    
                }
                toRet.Add(new GetAllZonesAutoMsgResp());



                return toRet;
            }
        }


        /// <summary>
        /// Static, so the value is shared by every instance. Nothing in this class sets it.
        /// </summary>
        public static bool IsGettingAllData { get; set; }
    }
}
