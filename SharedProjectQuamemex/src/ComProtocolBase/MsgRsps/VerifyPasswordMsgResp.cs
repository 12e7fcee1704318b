/*
 * Sends the password the user set for the device as command 0x13 and accepts an 11-byte reply
 * starting 4, 'P', 0x13. The save step then checks whether the device took the password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedHelpers.ExtensionMethods;
using SharedProjectQuamemex.ComProtocolBase.Exceptions;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public class VerifyPasswordMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataSync
    {
        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new byte[] { 4, (byte)'P', 0x13 } };

        public override int CorrectResponseLength => 11;

        public override Func<byte[]> GetDataFunc => GetPasswordBytes;

        private byte[] GetPasswordBytes()
        {
            // A null password is handled as an empty one before GetSubstringWithLength is given
            // length 6 and the space padding byte.
            string password = (ComProtocolConfig.Instance.DevicePasswordSetByUser ?? "").GetSubstringWithLength(6, (char)ProtocolConstants.DataPadding);
            // Each char is cast to one byte and placed after the 0x13 command byte.
            return GetMessageWithFooter(new byte[] { 0x13 }.Concat(password.Select(c => (byte)c)).ToArray());
        }

        public Action<byte[]> SaveAction => r =>
        {
            // Byte 3, just after the three start bytes, is 'A' when the device accepts; any other
            // value throws, which ends the exchange for the caller.
            if (r[3] != (byte)'A')
            {
                throw new WrongPasswordException("The device refused the password.");
            }
        };
    }
}
