using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Writes KeepingTemp using the same encoding that GetKeepingTempMsgResp reads back.
    /// </summary>
    public class SendKeepingTempMsgResp : SendConstantMsgResp
    {
        /// <summary>
        /// zwraca bajt na podstawie wartosci z pinu data
        /// </summary>
        /// <returns></returns>
        public override byte LoadByteValue(int data)
        {
            return ComProtocolHelper.GetByteFromTemp(ComProtocolConfig.Instance.KeepingTemp);
        }



        /// <summary>
        /// pozyskuje pierwszy id bajt
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'T';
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

        /// <summary>
        /// pozyskuje czy ma wysylac wi oapraciu o wersje firmy
        /// </summary>
        public override bool ShouldSendTheData
        {
            get
            {
                return GetShouldSendMsgBaseOnFirmwareVersion(18, 3);
            }
        }
    }
}
