/*
 * Stands for the constant identified by 'Q' and 'W', with no save action of its own.
 */
using System;
using Pt41Lib.Data;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    public class WrongDataMsgRsp : GetConstantMsgResp
    {
        public override char Identifier1
        {
            get
            {
                return 'Q';
            }
        }

        public override char Identifier2
        {
            get
            {
                return 'W';
            }
        }

        /// <summary>
        /// Has no setter or initializer, so it always returns null.
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get;
        }

        public override bool ShouldEndIfError
        {
            get
            {
                return false;
            }
        }
    }
}
