/*
 * Reads constant 'T','C' as signed tenths: the byte is cast to sbyte, so 0xCE gives -5.0 and 0x0F
 * gives 1.5.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class GetTempCorrectionMsgResp : GetConstantMsgResp
    {
        public override char Identifier1 => 'T';

        public override char Identifier2 => 'C';

        public override Action<byte[]> SaveAction => Save;

        private void Save(byte[] response)
        {
            var data = GetDataFromConstResponse(response);
            ComProtocolConfig.Instance.TempCorrection = (sbyte)data / 10.0;
        }
    }
}
