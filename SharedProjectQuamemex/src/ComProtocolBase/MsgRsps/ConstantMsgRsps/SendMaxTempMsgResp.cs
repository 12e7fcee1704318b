/*
 * Sends TempRangeMax as constant 'M','X' in half degrees; 35.0 goes out as 70.
 */
namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps.ConstantMsgRsps
{
    public class SendMaxTempMsgResp : SendConstantMsgResp
    {
        public override char Identifier1 => 'M';

        public override char Identifier2 => 'X';

        public override byte LoadByteValue(int data)
        {
            return ComProtocolHelper.GetByteFromTemp(ComProtocolConfig.Instance.TempRangeMax);
        }
    }
}
