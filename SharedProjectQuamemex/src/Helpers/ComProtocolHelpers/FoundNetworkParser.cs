/*
 * Turns the converter's Wi-Fi scan reply into network models of SSID and coding name, reading at
 * most 8 records whatever count the reply states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SharedProjectQuamemex.WifiEtherNewProtocolStd.Models;

namespace SharedProjectQuamemex.Helpers.ComProtocolHelpers
{
    public static class FoundNetworkParser
    {
        // Scan reply: 'C','X',6, count, then 8 records of 32 SSID bytes (0x00-padded) and a coding byte.
        public static List<WifiEtherModel> LoadWifiEtherListFromBytesRM04(byte[] response)
        {
            var networks = new List<WifiEtherModel>();
            for (int i = 0; i < Math.Min((int)response[3], 8); i++)
            {
                // Records are 33 bytes each: record 2 starts at 4 + 66 = 70, and its coding byte
                // is at 102.
                int start = 4 + 33 * i;
                // The SSID ends at the first zero byte within its 32 bytes, or uses all 32 when
                // there is none.
                int end = Array.IndexOf(response, (byte)0, start, 32);
                networks.Add(new WifiEtherModel
                {
                    SSID = Encoding.UTF8.GetString(response, start, (end < 0 ? start + 32 : end) - start),
                    SelectedCoding = CodingHelper.GetCodingName(response[start + 32])
                });
            }
            return networks;
        }
    }
}
