namespace SharedHelpers
{
    public static class BitHelper
    {
        public static bool IsBitSetToTrue(int bit, byte value)
        {
            return (value & (1 << bit)) != 0;
        }

        public static void SetBitToOne(int bit, ref byte value)
        {
            value = (byte)(value | (1 << bit));
        }

        /// <summary>
        /// Big-endian: the first byte is the most significant, so { 18, 3 } gives 0x1203.
        /// </summary>
        public static uint GetUintFromBytes(byte[] bytes)
        {
            uint result = 0;
            foreach (var b in bytes)
            {
                result = (result << 8) | b;
            }
            return result;
        }
    }
}
