using System;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    /// <summary>
    /// Reads summer mode; a data byte of 0 means normal mode and any other value means summer.
    /// </summary>
    public class GetSummerModeMsgResp : GetConstantMsgResp
    {
        /// <summary>
        /// pozyskuje pierwszy bajt identyfikacyjny
        /// </summary>
        public override char Identifier1
        {
            get
            {
                return 'P';
            }
        }

        /// <summary>
        /// pozyskuje drogi bajt identyfikacyjny
        /// </summary>
        public override char Identifier2
        {
            get
            {
                return 'Z';
            }
        }

        /// <summary>
        /// pozyskuje akcje ktora wywoluje po stronie apki
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get
            {
                return SaveSummerMode;
            }
        }

        private void SaveSummerMode(byte[] obj)
        {
            var data = GetDataFromConstResponse(obj);
            // The send side writes 2 for summer, but any nonzero value read here also counts as
            // summer.
            ComProtocolConfig.Instance.IsNormalNotSummerMode = data == 0;
        }
    }
}
