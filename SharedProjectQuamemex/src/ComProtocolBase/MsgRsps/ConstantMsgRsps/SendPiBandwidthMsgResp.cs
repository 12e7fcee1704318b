/*
 * Sends PiBandwidth as constant 'P','B' in half degrees; 1.5 goes out as 3.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendPiBandwidthMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'P';

        public override char Identifier2 => 'B';

        public override byte LoadByteValue(int data)
        {
            return ComProtocolHelper.GetByteFromTemp(ComProtocolConfig.Instance.PiBandwidth);
        }
    }
}
