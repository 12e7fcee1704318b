/*
 * Reads converter constant 11 and stores two reply bytes: byte 3 as the pre-device type and byte 4
 * as the converter firmware number.
 */
using System;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps
{
    public class GetDeviceTypeWifiEtherMsgResp : WifiEtherGetConstantMsgRsp
    {
        public override byte ConstNumber => 11;

        public override Action<byte[]> SaveAction => r =>
        {
            WifiEtherConfig.Instance.WifiEtherFirmwareNumber = r[4];
            WifiEtherConfig.Instance.PreDeviceTypee = (WifiEtherConfig.PreDeviceType)r[3];
        };
    }
}
