/*
 * Sends the slave-info request. From the reply it stores the device identifier on the selected
 * device and, unless the constructor disabled it, the zone count on Pt41Config.Instance.
 */
using System;
using System.Collections.Generic;
using Pt41Lib.Data;
using SharedHelpers;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.NewComProtocol;
using Xamarin.Forms;

namespace Pt41Lib.MsgRsps
{
    public class SendSlaveIInfoMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataSync
    {
        /// <summary>
        /// True by default, so only callers that pass false leave ConnectedZonesCount as it was.
        /// </summary>
        private readonly bool _shouldUpdateZonesCount;

        /// <summary>
        /// pozyskuje maksymalny czas wysylki  wiadomsoci
        /// </summary>
        public override int MaxTimeToReceiveMsg
        {
            get
            {
                // Raises the receive limit to 8000 for this message only.
                return 8000;
            }
        }

        public SendSlaveIInfoMsgResp(bool shouldUpdateZonesCount = true)
        { 
            _shouldUpdateZonesCount = shouldUpdateZonesCount;
        }

        public override System.Collections.Generic.List<byte[]> PossibleCorrectResponsesStarts
        {
            get
            {
                var result = new System.Collections.Generic.List<byte[]>();
                // Accepts two reply starts that differ only in the second byte. Both are three
                // bytes long, unlike the four-byte starts of the zone messages.
                result.Add(new byte[] { 4, (byte)'P', 10 });
                result.Add(new byte[] { 4, 208, 10 });
                return result;
            }
        }

        public override int CorrectResponseLength
        {
            get
            {
                return 11;
            }
        }

        public override Func<byte[]> GetDataFunc
        {
            get { return GetSlaveInfoBytes; }
        }

        public byte[] GetSlaveInfoBytes()
        {
            //zapytanie o slave'a info 
            return GetMessageWithFooter(new byte[] { 10, 0, (byte)'K', (byte)'O', (byte)'N', (byte)'E', (byte)'K' });
        }


        /// <summary>
        /// pozyskuje akcje ktora zapsasuej do zapytan
        /// </summary>
        public Action<byte[]> SaveAction
        {
            get
            {
                return SaveSlaveInfo;
            }
        }

        /// <summary>
        /// Being async void, it cannot be awaited, so SaveAction returns before the repository
        /// write completes.
        /// </summary>
        private async void SaveSlaveInfo(byte[] obj)
        {
            var slaveType = obj[1];     //8 bit
            var zonesCount = obj[3]; //8 bit liczba refulatori
            var byte1 = obj[4];
            var byte2 = obj[5];
            // Bytes 4 and 5 are passed to GetUintFromBytes in swapped order, obj[5] before obj[4].
            uint id = BitHelper.GetUintFromBytes(new byte[] { byte2, byte1 });


            var app = Application.Current as App;
            if (_shouldUpdateZonesCount)
            {
                Pt41Config.Instance.ConnectedZonesCount = zonesCount;
            }
            //mnie nie interesuej liczba jejco bajtow odpowodedzi, bo aplikacja testoawa je wyswietlala
            //ale zalezy mi na numerze seryjnym

            app.AppWidthDataBaseNotGeneric.SelectedDevice.UniqueIdentifier = (int)id;
            // Saved by name, after UniqueIdentifier is set, so the stored device entry gets the
            // new identifier.
            await app.AppSpecificData.UsedDevicesRepositoryBase.SaveItemBasedOnName(app.AppWidthDataBaseNotGeneric.SelectedDevice);
        }

      }
}
