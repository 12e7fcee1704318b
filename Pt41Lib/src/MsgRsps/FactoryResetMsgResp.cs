/*
 * Describes the factory-reset exchange. GetDataFunc hands out GetFactoryResetBytes to build the
 * request, and the reply is expected to begin with the four bytes listed here and to be 11 bytes
 * long.
 */
using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedHelpers;
using SharedProjectQuamemex.NewComProtocol;

namespace Pt41Lib.MsgRsps
{
	public class FactoryResetMsgResp : NoWifiEtherProtocolMsgRspBase, ICounterChanger
	{
		public override List<byte[]> PossibleCorrectResponsesStarts {
			get {
				List<byte[]> retVal = new List<byte[]>();
				// The third reply byte, 0x12, is the same as the first byte of the request.
				retVal.Add(new byte[] { 0x04, (byte)'P', 0x12, (byte)'R' });
				return retVal;
			}
		}

		public override int CorrectResponseLength {
			get {
				return 11;
			}
		}

		public override Func<byte[]> GetDataFunc {
			get {
				return GetFactoryResetBytes;
			}
		}

		public byte[] GetFactoryResetBytes() {
			return GetMessageWithFooter(new byte[] { 0x12, (byte)'R', (byte)'E', (byte)'S', (byte)'E', (byte)'T', ProtocolConstants.DataPadding });
		}
	}
}
