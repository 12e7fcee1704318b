/*
 * Defines one zone-wide query. GetAllZonesAutoBytes builds the request, and the reply is expected
 * to start with 0x0C, 0x00 and be 39 bytes long. SaveAsyncFunction names the helper that takes a
 * payload and updates the zones from it.
 */
using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedProjectQuamemex.ComProtocolBase;
using SharedHelpers;
using Pt41Lib.AppSpecificClases;
using System.Threading.Tasks;
using SharedProjectQuamemex.NewComProtocol;

namespace Pt41Lib.MsgRsps
{
	public class GetAllZonesAutoMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataAsync
	{
		public override List<byte[]> PossibleCorrectResponsesStarts {
			get {
				List<byte[]> retVal = new List<byte[]>();
				// These are the same two bytes that open the request; the sibling zone queries
				// differ only in the second byte.
				retVal.Add(new byte[] { 0x0C, 0x00 });
				return retVal;
			}
		}

		public override int CorrectResponseLength {
			get {
				return 39;
			}
		}

		public override Func<byte[]> GetDataFunc {
			get {
				return GetAllZonesAutoBytes;
			}
		}

		public byte[] GetAllZonesAutoBytes() {
			return GetMessageWithFooter(new byte[] { 0x0C, 0x00, 0x00, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding });
		}

		public Func<byte[], Task> SaveAsyncFunction { 
			get { return Pt41ComProtocolHelper.UpdateZonesFromGetAllZonesAutoRespPayloadAsync; } 
		}
	}
}
