/*
 * Reads constant 'P','M' and stores the raw byte as whole minutes in MinMinutesNumberPi, without
 * scaling.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetMinMinutesNumberPiMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'P';

        public override char Identifier2 => 'M';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            ComProtocolConfig.Instance.MinMinutesNumberPi = data;
        }
    }
}
