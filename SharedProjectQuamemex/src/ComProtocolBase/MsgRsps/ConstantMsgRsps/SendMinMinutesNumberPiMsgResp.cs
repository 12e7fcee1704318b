/*
 * Sends MinMinutesNumberPi as constant 'P','M'; the byte cast drops any fraction.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendMinMinutesNumberPiMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'P';

        public override char Identifier2 => 'M';

        public override byte LoadByteValue(int data)
        {
            return (byte)ComProtocolConfig.Instance.MinMinutesNumberPi;
        }
    }
}
