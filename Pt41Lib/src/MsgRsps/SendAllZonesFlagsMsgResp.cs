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
    /// <summary>
    /// Sends one flags byte for each of the 32 zones, with sub-command 2.
    /// </summary>
    public class SendAllZonesFlagsMsgResp : NoWifiEtherProtocolMsgRspBase, ICounterChanger
    {
        public SendAllZonesFlagsMsgResp()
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
                    new byte[] { 4, (byte)'P', 11, 2 }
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
            get { return SendAllZonesFlagsBytes; }
        }


        /// <summary>
        /// pozyskuje ciag bajtow ktore zawieraja wszystkie flagi ustawione programowo oraz manualne dla wszsytkich 32 sony
        /// </summary>
        /// <returns></returns>
        public byte[] SendAllZonesFlagsBytes()
        {
            var items = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll().ToList();

            // Returns null unless exactly 32 zones exist.
            if (items == null || items.Count != 32)
            {
                return null;
            }

            byte[] dataBytes = new byte[32];

            for (int i = 0; i < items.Count; i++)
            {
                // Byte i carries the flags of the i-th zone in repository order.
                dataBytes[i] = items[i].GetFlagsByte();
            }

            // The second header byte must match the fourth byte of the expected reply start.
            byte[] constHeader = new byte[] { 11, 2, 0 };

     

            return GetMessageWithFooter(ArrayHelper.Concat(constHeader, dataBytes));
        }
    }
}
