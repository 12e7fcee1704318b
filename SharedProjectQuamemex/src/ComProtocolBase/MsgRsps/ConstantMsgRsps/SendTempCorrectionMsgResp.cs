/*
 * Sends TempCorrection as signed tenths in two's complement; -5.0 becomes -50, which goes out as
 * 0xCE.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendTempCorrectionMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'T';

        public override char Identifier2 => 'C';

        public override byte LoadByteValue(int data)
        {
            return (byte)(sbyte)Math.Round(ComProtocolConfig.Instance.TempCorrection * 10);
        }
    }
}
