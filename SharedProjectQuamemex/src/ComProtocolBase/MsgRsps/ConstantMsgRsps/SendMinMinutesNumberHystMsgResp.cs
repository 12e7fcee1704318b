/*
 * Sends MinMinutesNumberHyst as constant 'H','M'; the byte cast drops any fraction.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendMinMinutesNumberHystMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'H';

        public override char Identifier2 => 'M';

        public override byte LoadByteValue(int data)
        {
            return (byte)ComProtocolConfig.Instance.MinMinutesNumberHyst;
        }
    }
}
