/*
 * Defines the zone-wide query whose request and reply both start with 0x0C, 0x01.
 * GetAllZonesManuBytes builds the request, and the reply must be 39 bytes long. SaveAsyncFunction
 * names the helper that updates the zones from the payload.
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
	public class GetAllZonesManuMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataAsync
	{
		public override List<byte[]> PossibleCorrectResponsesStarts {
			get {
				List<byte[]> retVal = new List<byte[]>();
				retVal.Add(new byte[] { 0x0C, 0x01 });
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
				return GetAllZonesManuBytes;
			}
		}

		public byte[] GetAllZonesManuBytes() {
			return GetMessageWithFooter(new byte[] { 0x0C, 0x01, 0x00, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding });
		}

		public Func<byte[], Task> SaveAsyncFunction { 
			// Only a delegate to the static helper is returned here; nothing in this class invokes
			// it.
			get { return Pt41ComProtocolHelper.UpdateZonesFromGetAllZonesManuRespPayloadAsync; } 
		}
	}
}
