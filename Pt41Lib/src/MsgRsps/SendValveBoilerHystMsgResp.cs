using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Writes the valve and boiler hysteresis as a temperature byte.
    /// </summary>
    public class SendValveBoilerHystMsgResp : SendConstantMsgResp
    {
        /// <summary>
        /// zwraca bajt na podstawie wartosci z pinu data
        /// </summary>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
            return ComProtocolHelper.GetByteFromTemp(ComProtocolConfig.Instance.HysteresisValveBoiler);
        }



        /// <summary>
        /// pozyskuje pierwszy id bajt
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'H';
            }
        }

        /// <summary>
        /// pozyskuje drogi id bajt
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return 'V';
            }
        }

       
    }
}
