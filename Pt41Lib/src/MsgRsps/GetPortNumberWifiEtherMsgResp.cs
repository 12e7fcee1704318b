/*
 * Stores the port number that the device reports for constant 7 on the selected device, then saves
 * that device to the used-devices repository.
 */
using System;
using SharedProjectQuamemex.Pages;
using SharedProjectQuamemex.WifiEtherProtocolStd.MsgRsps;

namespace Pt41Lib.MsgRsps
{
    public class GetPortNumberWifiEtherMsgResp : WifiEtherGetConstantMsgRsp
    {
        private AppBase currentApp = Xamarin.Forms.Application.Current as AppBase;

        /// <summary>
        /// pozyskuje numer stalej
        /// </summary>
        public override byte ConstNumber
        {
            get { return 7; }
        }


        /// <summary>
        /// pozyskuje akcje ktora wykonuje zapis
        /// </summary>
        public override Action<byte[]> SaveAction
        {
            get
            {
                return SavePortNumberWifiEther;
            }
        }

        /// <summary>
        /// wykonuje zapis port numberu
        /// </summary>
        /// <param name="obj"></param>
        private void SavePortNumberWifiEther(byte[] obj)
        {
            // Bytes 3 and 4 hold the port high byte first. Listing obj[4] first suits BitConverter
            // on a little-endian platform: obj[3] = 0x1F and obj[4] = 0x90 give 0x1F90 = 8080.
            currentApp.AppWidthDataBaseNotGeneric.SelectedDevice.PortNumber = BitConverter.ToUInt16(new byte[] { obj[4], obj[3] }, 0);
            currentApp.AppSpecificData.UsedDevicesRepositoryBase.SaveItemBasedOnName(currentApp.AppWidthDataBaseNotGeneric.SelectedDevice);
        }
    }
}
