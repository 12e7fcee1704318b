/*
 * Sends 0 for PI regulation; otherwise it sends the half-degree byte, raised to at least 1 so a
 * 0.0 temperature is not read as PI.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendHysteresisTempMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'H';

        public override char Identifier2 => 'T';

        public override byte LoadByteValue(int data)
        {
            return ComProtocolConfig.Instance.IsHysteresisSelected ? Math.Max(ComProtocolHelper.GetByteFromTemp(ComProtocolConfig.Instance.HysteresisTemp), (byte)1) : (byte)0;
        }
    }
}
