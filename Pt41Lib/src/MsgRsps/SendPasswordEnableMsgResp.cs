using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Any nonzero data enables the password and is sent as 'A'; zero is sent as 'N'.
    /// </summary>
    public class SendPasswordEnableMsgResp : SendConstantMsgResp
    {
        /// <summary>
        /// zwraca bajt na podstawie wartosci z pinu data
        /// </summary>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
            return data != 0 ?  (byte)'A' :  (byte)'N'; 
        }

        /// <summary>
        /// pozyskuje pierwszy bajt
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'H';
            }
        }

        /// <summary>
        /// pozyskuje drugi id bajt
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return 'E';
            }
        }
    }
}
