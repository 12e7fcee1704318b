/*
 * Base for writing one converter constant: the request is 'C', 'S', the constant number and the
 * subclass's Value, then the shared footer. The expected reply is 11 bytes starting with 'C', 'S'
 * and that number, and the two helpers build Value from configuration text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.Helpers;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public abstract class WifiEtherSendConstantMsgRsp : MsgRespWithData
    {
        public abstract byte ConstNumber { get; }

        // 4 bytes, or 32 for a text constant.
        protected abstract byte[] Value { get; }

        public override ProtocolType ProtocolType => ProtocolType.WifiEtherProtocol;

        public override List<byte[]> PossibleCorrectResponsesStarts => new List<byte[]> { new[] { (byte)'C', (byte)'S', ConstNumber } };

        public override int CorrectResponseLength => 11;

        public override bool ShouldEndIfError => false;

        public override Func<byte[]> GetDataFunc => () => GetMessageWithFooter(new[] { (byte)'C', (byte)'S', ConstNumber }.Concat(Value).ToArray());

        /// <summary>
        /// Falls back to four zero bytes when the text yields no address, or an address that is not
        /// 4 bytes long such as IPv6, so the field stays 4 bytes.
        /// </summary>
        protected static byte[] GetIpBytes(string text)
        {
            var bytes = IpAddressHelper.LoadIpAddressFromString(text)?.GetAddressBytes();
            return bytes != null && bytes.Length == 4 ? bytes : new byte[4];
        }

        /// <summary>
        /// Null is sent as 32 zeros, and a 40-byte text keeps only its first 32 bytes, which can
        /// split a multi-byte character.
        /// </summary>
        protected static byte[] GetTextBytes(string text)
        {
            var bytes = new byte[32];
            var textBytes = Encoding.UTF8.GetBytes(text ?? "");
            Array.Copy(textBytes, bytes, Math.Min(32, textBytes.Length));
            return bytes;
        }
    }
}
