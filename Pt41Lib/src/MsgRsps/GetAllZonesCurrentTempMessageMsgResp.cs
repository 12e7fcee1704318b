/*
 * Defines the zone-wide current-temperature query. GetAllZonesCurrentTempBytes builds the request,
 * and a 39-byte reply starting with 0x0C, 0x04 is expected. SaveAsyncFunction points at the helper
 * that updates the zones from that payload.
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
	public class GetAllZonesCurrentTempMessageMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataAsync
	{
		public override List<byte[]> PossibleCorrectResponsesStarts {
			get {
				// A new list is built on every read, so a caller that changes it does not alter
				// later results.
				List<byte[]> retVal = new List<byte[]>();
				retVal.Add(new byte[] { 0x0C, 0x04 });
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
				return GetAllZonesCurrentTempBytes;
			}
		}

		public byte[] GetAllZonesCurrentTempBytes() {
			return GetMessageWithFooter(new byte[] { 0x0C, 0x04, 0x00, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding });
		}

		public Func<byte[], Task> SaveAsyncFunction { 
			get { return Pt41ComProtocolHelper.UpdateZonesFromGetAllZonesCurrentTempPayloadAsync; } 
		}
	}
}
