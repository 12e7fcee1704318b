/*
 * Reads constant 'H','T' and stores either PI regulation (byte 0) or the hysteresis temperature in
 * half degrees; byte 6 gives 3.0.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetHysteresisTemperatureMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'H';

        public override char Identifier2 => 'T';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            // 0 means PI regulation; any other value is the hysteresis temperature.
            ComProtocolConfig.Instance.IsHysteresisSelected = data != 0;
            // On 0, HysteresisTemp keeps its last value, so selecting hysteresis again restores
            // it.
            if (data != 0)
            {
                ComProtocolConfig.Instance.HysteresisTemp = ComProtocolHelper.GetTempFromByte(data);
            }
        }
    }
}
