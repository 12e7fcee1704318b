/*
 * Kinds of device protocol the shared code tells apart.
 */
namespace SharedProjectQuamemex.ComProtocolBase
{
    public enum ProtocolType
    {
        NoWifiEtherProtocol,
        WifiEtherProtocol,
        BothSmall
    }
}
