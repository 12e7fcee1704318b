namespace SharedProjectQuamemex.WifiEtherNewProtocolStd.Models
{
    /// <summary>
    /// A network found by a scan; compared by reference, so only items of the current scan match.
    /// </summary>
    public class WifiEtherModel
    {
        public string SSID { get; set; }

        public string SelectedCoding { get; set; }
    }
}
