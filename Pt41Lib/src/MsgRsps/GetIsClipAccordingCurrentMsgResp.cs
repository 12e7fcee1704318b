/*
 * Reads the device constant identified by 'N' and 'R' into a flag on Pt41Config.Instance.
 * SendIsClipAccordingCurrentMsgResp writes the same flag back.
 */
using System;
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    public class GetIsClipAccordingCurrentMsgResp : GetConstantMsgResp
    {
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

        public override Action<byte[]> SaveAction
        {
            get
            {
                return SaveIsClipAccordingCurrent;
            }
        }

        private void SaveIsClipAccordingCurrent(byte[] obj)
        {
            var data = GetDataFromConstResponse(obj);
            // The send side encodes true as 'A' and false as 'N'.
            Pt41Config.Instance.IsClipAccordingCurrentActive = ComProtocolHelper.IsTrueFromAscii(data);
        }

       
    }
}
