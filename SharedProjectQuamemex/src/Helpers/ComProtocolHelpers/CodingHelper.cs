/*
 * Converts Wi-Fi security names to and from the converter's coding byte, and saves the user's
 * choice in WifiEtherConfig.
 */
using System;
using SharedProjectQuamemex.WifiEtherNewProtocolStd;

namespace SharedProjectQuamemex.Helpers.ComProtocolHelpers
{
    public static class CodingHelper
    {
        // Index = the coding byte of the converter frames.
        private static readonly string[] Codings = { "OPEN", "WEP", "WPA", "WPA2" };

        public static void SaveCoding(string coding)
        {
            WifiEtherConfig.Instance.WifiEncoding = coding;
        }

        internal static string GetCodingName(byte coding)
        {
            // Bytes past the table clamp to the last name: 7 gives WPA2.
            return Codings[Math.Min(coding, Codings.Length - 1)];
        }

        internal static byte GetCodingByte(string coding)
        {
            int index = Array.IndexOf(Codings, coding);
            // Unknown names, null included, map to the last index, 3 (WPA2).
            return (byte)(index < 0 ? Codings.Length - 1 : index);
        }
    }
}
