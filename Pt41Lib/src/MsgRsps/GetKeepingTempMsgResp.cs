using System;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Reads the 'T','V' constant as a temperature into ComProtocolConfig.KeepingTemp.
    /// </summary>
    public class GetKeepingTempMsgResp : GetConstantMsgResp
    {
        /// <summary>
        /// pozyskuje pierwszy bajt identyfikacyjny
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'T';
            }
        }

        /// <summary>
        /// pozyskuje drogi bajt identyfikacyjny
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return 'V';
            }
        }

        /// <summary>
        /// pozyskuje akcje ktora wywoluje po stronie apki
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get
            {
                return SaveKeepingTemp;
            }
        }

        private void SaveKeepingTemp(byte[] obj)
        {
            var data = GetDataFromConstResponse(obj);
            ComProtocolConfig.Instance.KeepingTemp = ComProtocolHelper.GetTempFromByte(data);
        }

        /// <summary>
        /// pozyskuje czy ma wysylac wi oapraciu o wersje firmy
        /// </summary>
        public override bool ShouldSendTheData
        {
            get
            {
                // Sent only when the device firmware meets the 18, 3 threshold; the send side uses
                // the same threshold so read and write stay paired.
                return GetShouldSendMsgBaseOnFirmwareVersion(18, 3);
            }
        }
    }
}
