using System.Net;

namespace SharedProjectQuamemex.Helpers
{
    public static class IpAddressHelper
    {
        /// <summary>
        /// Null when the text is not an IP address.
        /// </summary>
        public static IPAddress LoadIpAddressFromString(string text)
        {
            return IPAddress.TryParse(text?.Trim(), out var address) ? address : null;
        }
    }
}
