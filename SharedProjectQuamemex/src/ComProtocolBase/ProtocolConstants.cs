/*
 * Byte values shared by the protocol message builders.
 */
namespace SharedProjectQuamemex.ComProtocolBase
{
    public static class ProtocolConstants
    {
        public const byte DataPadding = 0x20;

        public const byte PasswordOffset = (byte)'0';
    }
}
