/*
 * Reads the constant identified by 'H' and 'V' from the device and stores it as a temperature in
 * ComProtocolConfig.Instance.HysteresisValveBoiler.
 */
using System;
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    public class GetValveBoilerHystMsgResp : GetConstantMsgResp
    {
        /// <summary>
        /// pozyskuje pierwszy bajt identyfikacyjny
        /// </summary>
        public override char Identifier1
        {
            get
            {
                // The user password constant also uses 'H', with '\x00' as its second identifier,
                // so only Identifier2 tells the two apart.
                return 'H';
            }
        }

        /// <summary>
        /// pozyskuje drogi bajt identyfikacyjny
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return 'V';
            }
        }

        /// <summary>
        /// pozyskuje akcje ktora wywoluje po stronie apki
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get
            {
                return SaveValveBoilerHyst;
            }
        }

        private void SaveValveBoilerHyst(byte[] obj)
        {
            var data = GetDataFromConstResponse(obj);
            // SendValveBoilerHystMsgResp applies GetByteFromTemp to the same field for the
            // opposite direction.
            ComProtocolConfig.Instance.HysteresisValveBoiler = ComProtocolHelper.GetTempFromByte(data);
        }
    }
}
