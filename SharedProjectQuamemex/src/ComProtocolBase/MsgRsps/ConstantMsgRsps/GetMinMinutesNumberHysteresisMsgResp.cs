/*
 * Reads constant 'H','M' and stores the raw byte as whole minutes in MinMinutesNumberHyst, without
 * scaling.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetMinMinutesNumberHysteresisMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'H';

        public override char Identifier2 => 'M';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            ComProtocolConfig.Instance.MinMinutesNumberHyst = data;
        }
    }
}
