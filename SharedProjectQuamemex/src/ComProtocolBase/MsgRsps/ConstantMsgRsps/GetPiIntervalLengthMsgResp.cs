/*
 * Reads constant 'P','I' and stores the raw byte as the PI interval in minutes, without scaling.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetPiIntervalLengthMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'P';

        public override char Identifier2 => 'I';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            ComProtocolConfig.Instance.PiIntervalLength = data;
        }
    }
}
