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
    /// Sends the automatic temperatures of all 32 zones in a single message.
    /// </summary>
    public class SendAllZonesAutoMsgResp : NoWifiEtherProtocolMsgRspBase, ICounterChanger
    {
        private readonly bool _shouldResetTemporaryTemp;
        private App currentApp
        {
            get
            {
                return App.Current as App;
            }

        }

        /// <summary>
        /// When true, each zone's temporary temperature is first reset to its program temperature.
        /// </summary>
        public SendAllZonesAutoMsgResp(bool shouldResetTemporaryTemp = false)
        {
            _shouldResetTemporaryTemp = shouldResetTemporaryTemp;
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
                    new byte[] { 4, (byte)'P', 11, 0 }
                };
            }
        }

        /// <summary>
        /// pozyskuje funkcje z danymi dla wysylki
        /// </summary>
        public override System.Func<byte[]> GetDataFunc
        {
            get { return SendAllZonesAutoBytes; }
        }

        /// <summary>
        /// pozyskuje poprawna dlugosc powidomienia
        /// </summary>
        public override int CorrectResponseLength
        {
            get { return 11; }
        }




        /// <summary>
        /// pozyskuje ciag bajtow ktore zawieraja wszystkie temp ustawione manoalnie dla wszystkuch stref
        /// </summary>
        /// <returns></returns>
        public byte[] SendAllZonesAutoBytes()
        {
            //wysyla ustawienie temoeraturowe dla wszystkich stref
            if (Pt41SpecificData.GetInstance().Repositories.ZoneRepository == null || 
                Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetCount() != 32)
            {
                // Returns null unless exactly 32 zones exist, because the payload has one fixed
                // slot per zone.
                return null;
            }

            byte[] dataBytes = new byte[32];
            int index = 0;

            foreach (var item in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
            {
                //jezeli to wyjscie z termostatu jest aktywne, aktualizuj teraz ta  tempeartrue na rózwna ostatniej programowej
                //bo pierszwa to prigramowa
                if (_shouldResetTemporaryTemp)
                {
                    // This reset changes the zone objects held in the repository, not only the
                    // bytes being sent.
                    item.TemporaryAutoTemp = item.ProgramTemp;
                }

                double temp = item.TemporaryAutoTemp;
                // Zones are written in the order GetAll returns them, one byte per zone.
                dataBytes[index] = SharedProjectQuamemex.NewComProtocol.ComProtocolHelper.GetByteFromTemp(temp);
                index++;
            }

            // The header is command 11 with sub-command 0, followed by a zero byte; the reply must
            // start with 4,'P',11,0.
            byte[] constHeader = new byte[]  { 11, 0, 0 };

            return GetMessageWithFooter(ArrayHelper.Concat(constHeader, dataBytes));
        }
    }
}
