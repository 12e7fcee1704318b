/*
 * Reads constant 'M','X' and stores it as TempRangeMax in half degrees; byte 70 gives 35.0.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetMaxTempMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'M';

        public override char Identifier2 => 'X';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            ComProtocolConfig.Instance.TempRangeMax = ComProtocolHelper.GetTempFromByte(data);
        }
    }
}
