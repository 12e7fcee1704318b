/*
 * Writes the flag that GetIsClipAccordingCurrentMsgResp reads back to the device, under the same
 * 'N' and 'R' identifiers.
 */
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    public class SendIsClipAccordingCurrentMsgResp : SendConstantMsgResp
    {
        /// <summary>
        /// zwraca bajt na podstawie  wartosci na pozycji data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
           
            // The data position is ignored: true is sent as 'A' and false as 'N'.
            return Pt41Config.Instance.IsClipAccordingCurrentActive ?  (byte)'A' : (byte)'N';
        }

        public override char Identifier1
        {
            get
            {
                return 'N';
            }
        }

        public override char Identifier2
        {
            get
            {
                return 'R';
            }
        }
    }
}
