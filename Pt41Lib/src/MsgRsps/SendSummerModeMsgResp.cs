/*
 * Writes the constant identified by 'P' and 'Z', taken from
 * ComProtocolConfig.Instance.IsNormalNotSummerMode, to the device.
 */
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    public class SendSummerModeMsgResp : SendConstantMsgResp
    {
        /// <summary>
        /// zwraca bajt na podstawie  wartosci na pozycji data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
            // Normal mode is sent as 0 and summer mode as 2. The read side treats only 0 as
            // normal, so any nonzero reply counts as summer mode.
            return ComProtocolConfig.Instance.IsNormalNotSummerMode ? (byte)0 : (byte)2;
        }

        public override char Identifier1
        {
            get
            {
                return 'P';
            }
        }

        public override char Identifier2
        {
            get
            {
                return 'Z';
            }
        }
    }
}
