namespace SharedProjectQuamemex.NewComProtocol
{
    public static class ComProtocolHelper
    {
        // The all-zones auto temperatures are read back with the ComProtocolBase decoding, so both use one encoding.
        public static byte GetByteFromTemp(double temp)
        {
            return ComProtocolBase.ComProtocolHelper.GetByteFromTemp(temp);
        }
    }
}
