/*
 * Sends PiIntervalLength as constant 'P','I' in whole minutes; the byte cast drops any fraction.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendPiIntervalLengthMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'P';

        public override char Identifier2 => 'I';

        public override byte LoadByteValue(int data)
        {
            return (byte)ComProtocolConfig.Instance.PiIntervalLength;
        }
    }
}
