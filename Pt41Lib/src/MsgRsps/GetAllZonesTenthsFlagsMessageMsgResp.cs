/*
 * Defines the zone-wide tenths-flags query, with request and reply both starting 0x0C, 0x05.
 * GetAllZonesTenthsFlagsBytes builds the request, and the reply must be 39 bytes long.
 * SaveAsyncFunction supplies the helper that applies the payload to the zones.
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
	public class GetAllZonesTenthsFlagsMessageMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataAsync
	{
		/// <summary>
		/// Overrides the base receive limit with 5000, in whatever unit the base applies; the other
		/// zone-wide queries keep the base value.
		/// </summary>
		public override int MaxTimeToReceiveMsg {
			get {
				return 5000;
			}
		}

		public override List<byte[]> PossibleCorrectResponsesStarts {
			get {
				List<byte[]> retVal = new List<byte[]>();
				retVal.Add(new byte[] { 0x0C, 0x05 });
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
				return GetAllZonesTenthsFlagsBytes;
			}
		}

		public byte[] GetAllZonesTenthsFlagsBytes() {
			return GetMessageWithFooter(new byte[] { 0x0C, 0x05, 0x00, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding });
		}

		public Func<byte[], Task> SaveAsyncFunction { 
			get { return Pt41ComProtocolHelper.UpdateZonesFromGetAllZonesTenthFlagsRespPayloadAsync; } 
		}
	}
}
