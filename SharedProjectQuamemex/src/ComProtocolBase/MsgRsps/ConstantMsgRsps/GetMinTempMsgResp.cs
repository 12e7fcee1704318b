/*
 * Reads constant 'M','N' and stores it as TempRangeMin in half degrees; byte 10 gives 5.0.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetMinTempMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'M';

        public override char Identifier2 => 'N';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            ComProtocolConfig.Instance.TempRangeMin = ComProtocolHelper.GetTempFromByte(data);
        }
    }
}
