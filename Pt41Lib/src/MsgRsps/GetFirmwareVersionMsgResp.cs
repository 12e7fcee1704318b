using System;
using Pt41Lib.Helpers;
using SharedHelpers;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.NewComProtocol;
using Xamarin.Forms;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Asks the device for its firmware version and stores the reply on the selected device.
    /// </summary>
    public class GetFirmwareVersionMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataSync
    {
        /// <summary>
        /// pobiera dopuszczalne pierwsze znaki w odpowiedzi
        /// </summary>
        public override System.Collections.Generic.List<byte[]> PossibleCorrectResponsesStarts
        {
            get
            {
                var result = new System.Collections.Generic.List<byte[]>();
                // A reply is accepted only if it starts with these four bytes, the third matching
                // the 0x0f command byte sent in the request.
                result.Add(new byte[] { 4, (byte)'P', 0x0f, 0 });
                return result;
            }
        }

        /// <summary>
        /// pozyskuje poprawna dlugosc
        /// </summary>
        public override int CorrectResponseLength
        {
            get
            {
                // Replies of any other length are rejected before SaveFirmwareVersion runs.
                return 11;
            }
        }

        /// <summary>
        /// pozyskuje funkcje z data
        /// </summary>
        public override Func<byte[]> GetDataFunc
        {
            get { return GetFirmwareVersionBytes; }
        }

        /// <summary>
        /// pobiera zapytanie o wersje firmware
        /// </summary>
        /// <returns></returns>
        public byte[] GetFirmwareVersionBytes()
        {
            // Payload is the 0x0f command, a zero sub-byte and the fixed text "DATA ".
            return GetMessageWithFooter(new byte[] { 0x0f, 0x00, (byte)'D', (byte)'A', (byte)'T', (byte)'A', (byte)' ' });
        }


        /// <summary>
        /// pozyskuje akcje ktora zapsasuej do zapytan
        /// </summary>
        public Action<byte[]> SaveAction
        {
            get
            {
                return SaveFirmwareVersion;
            }
        }

        /// <summary>
        /// zapisuje wersje do urzadzenia
        /// </summary>
        /// <param name="obj"></param>
        private void SaveFirmwareVersion(byte[] obj)
        {
            // Assumes the current application is App and a device is selected; otherwise this
            // throws.
            App app = Application.Current as App;
            app.AppWidthDataBaseNotGeneric.SelectedDevice.FirmwareVersion =BitHelper.GetUintFromBytes(new byte[] { obj[4], obj[5] });
        }
    }
}
