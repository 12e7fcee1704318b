/*
 * Builds one request that carries the manual temperature of all 32 zones, in the order
 * ZoneRepository.GetAll returns them. The reply must be 11 bytes and start with 4, 'P', 11, 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pt41Lib.AppSpecificClases;
using Pt41Lib.Data;
using SharedHelpers;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.NewComProtocol;
using Xamarin.Forms;

namespace Pt41Lib.MsgRsps
{
    public class SendAllZonesManuMsgResp : NoWifiEtherProtocolMsgRspBase, ICounterChanger
    {
        public SendAllZonesManuMsgResp()
        { 
        }

        /// <summary>
        /// pobiera dopuszczalne pierwsze znaki w odpowiedzi
        /// </summary>
        public override System.Collections.Generic.List<byte[]> PossibleCorrectResponsesStarts
        {
            get
            {
                return new System.Collections.Generic.List<byte[]>
                {
                    new byte[] { 4, (byte)'P', 11, 1 }
                };
            }
        }

        /// <summary>
        /// pozyskuje poprawna dlugosc powidomienia
        /// </summary>
        public override int CorrectResponseLength
        {
            get { return 11; }
        }

        /// <summary>
        /// pozyskuje funkcje z danymi dla wysylki
        /// </summary>
        public override System.Func<byte[]> GetDataFunc
        {
            get { return SendAllZonesManuBytes; }
        }


        /// <summary>
        /// pozyskuje ciag bajtow ktore zawieraja wszystkie temp ustawione manoalnie dla wszystkuch stref
        /// </summary>
        /// <returns></returns>
        public byte[] SendAllZonesManuBytes()
        {
            var items = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().ToList();

            // Any count other than exactly 32 returns null in place of a message, so nothing is
            // built from a partial zone list.
            if (items == null || items.Count != 32)
            {
                return null;
            }

            // One byte per zone: position i holds zone i in GetAll order.
            byte[] dataBytes = new byte[32];

            for (int i = 0; i < items.Count; i++)
            {
                // Uses the GetByteFromTemp from ComProtocolBase, while SendAllZonesAutoMsgResp
                // uses the one from NewComProtocol.
                dataBytes[i] = SharedProjectQuamemex.ComProtocolBase.ComProtocolHelper.GetByteFromTemp(items[i].ManuTemp);
            }

            // The second header byte, 1, matches the fourth byte of the expected reply start. The
            // auto-temperature and flags messages use 0 and 2 in that place.
            byte[] constHeader = new byte[]  { 11, 1, 0 };



            // The payload is 3 header bytes plus 32 zone bytes, 35 in all, before
            // GetMessageWithFooter adds its footer.
            return GetMessageWithFooter(ArrayHelper.Concat(constHeader, dataBytes));
        }
    }
}
