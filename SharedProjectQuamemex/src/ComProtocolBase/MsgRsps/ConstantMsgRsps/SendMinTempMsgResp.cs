/*
 * Sends TempRangeMin as constant 'M','N' in half degrees; 5.0 goes out as 10.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendMinTempMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'M';

        public override char Identifier2 => 'N';

        public override byte LoadByteValue(int data)
        {
            return ComProtocolHelper.GetByteFromTemp(ComProtocolConfig.Instance.TempRangeMin);
        }
    }
}
