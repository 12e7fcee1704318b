/*
 * Defines the day-data query. GetDayDataBytes builds a request whose third byte comes from Param,
 * and the reply must start with 0x8D and be 91 bytes long. SaveAsyncFunction names the helper that
 * updates a zone from the payload.
 */
using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase.MsgRsps;
using SharedHelpers;
using SharedProjectQuamemex.ComProtocolBase;
using Pt41Lib.AppSpecificClases;
using System.Threading.Tasks;
using SharedProjectQuamemex.NewComProtocol;

namespace Pt41Lib.MsgRsps
{
	public class GetDayDataMsgResp : NoWifiEtherProtocolMsgRspBase, ISavingDataAsync
	{
		public override List<byte[]> PossibleCorrectResponsesStarts {
			get {
				List<byte[]> retVal = new List<byte[]>();
				retVal.Add(new byte[] { 0x8D });
				return retVal;
			}
		}

		public override int CorrectResponseLength {
			get {
				return 91;
			}
		}

		public override Func<byte[]> GetDataFunc {
			get {
				return GetDayDataBytes;
			}
		}

		public byte[] GetDayDataBytes()	{
			// Param is read each time the request is built; a wider integer keeps only its low 8
			// bits here, so 300 becomes 44.
			return
				GetMessageWithFooter(new byte[] { 0x8D,
					0x00, (byte)Param, ProtocolConstants.DataPadding, ProtocolConstants.DataPadding,
					ProtocolConstants.DataPadding, ProtocolConstants.DataPadding});
		}

		public Func<byte[], Task> SaveAsyncFunction { 
			get { return Pt41ComProtocolHelper.UpdateZoneFromDayDataPayloadAsync; } 
		}
	}
}
