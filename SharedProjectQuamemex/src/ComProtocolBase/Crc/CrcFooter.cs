namespace SharedProjectQuamemex.ComProtocolBase.Crc
{
    /*
     * FRAMES. Every frame, either way, is data + a 4-byte footer: CRC-16/MODBUS (init 0xFFFF, reflected
     * polynomial 0xA001, no final xor) over all data bytes, low byte, high byte, then 0x0D, 0x0A.
     * A request is 7 data bytes (11 in all) or 3 + 32 data bytes (39 in all). The app sends one request and
     * reads until the reply length its message expects; a reply is correct when it has that length, starts
     * with one of the message's accepted starts and its footer checks. Otherwise (also on no reply within
     * MaxTimeToReceiveMsg, default 2000 ms) the same request is sent again, 3 tries in all. A device that
     * cannot read a frame (bad footer, unknown command or identifiers) answers 'Q','W',0,pad x4 + footer
     * (the start WrongDataMsgRsp accepts).
     * "pad" = 0x20. A 1-byte temperature ("temp") is half degrees, unsigned: byte = round(t * 2), t = byte / 2
     * (0..127.5; the app uses 2..99.5). Controller requests start with a command byte:
     *  0x0A slave info  [0x0A,0,'K','O','N','E','K'] -> [4,'P',0x0A,zones connected,id low,id high,pad] (11)
     *                   (208 may stand in byte 1 for 'P'). id: BitHelper.GetUintFromBytes({byte5, byte4}).
     *  0x0B set zones   [0x0B,sub,0, 32 bytes = zones 1..32] -> [4,'P',0x0B,sub,pad,pad,pad] (11). sub 0 = auto
     *                   temps (temp), 1 = manual temps (temp), 2 = flags (ZoneModel.GetFlagsByte: bit0 auto, bit1
     *                   manual, bit2 switched off by user, bit4 no priority, bit5 thermostat, bit7 keeping temp).
     *  0x0C get zones   [0x0C,sub,0,pad x4] -> [0x0C,sub,zones connected, 32 bytes] (39). sub 0/1/2 as in 0x0B
     *                   (flags read back: bits 0,2,4,5,7 as sent); sub 4 = current temperatures, bit7 sign, bits
     *                   0-6 whole degrees (-2.3 -> 130); sub 5 = bits 0-3 tenths 0..9 (-2.3 -> 3), bit5 pump
     *                   (zones 7,15,23,31) or boiler (8,16,24,32) attached, bit6 output on, bit7 state unknown.
     *  0x0D set day     [0x0D,zone id,day 0=Monday..6=Sunday, 6 entries x (time,temp), pad x20] (39)
     *                   -> [4,'P',0x0D,zone id,day,pad,pad] (11). time = minutes after midnight / 10 (0..143).
     *                   SendDayDataMsgResp(zone, -1) sends all 7 days as 7 such frames; (zone, d) only day d.
     *  0x8D get days    [0x8D,0,zone id 1..32,pad x4] -> [0x8D,zone id,0, 7 days x 6 entries x (time,temp)] (91);
     *                   entry e of day d at byte 3 + 12d + 2e. A day's entries go in the order of their Id.
     *  0x0E set clock   [0x0E,year-2000,month,day,hour,minute,second] -> [4,'P',0x0E,pad x4] (11).
     *  0x8E get clock   [0x8E,0,pad x5] -> [0x8E,year-2000,month,day,hour,minute,second] (11).
     *  0x0F firmware    [0x0F,0,'D','A','T','A',' '] -> [4,'P',0x0F,0,major,minor,pad] (11); version =
     *                   major * 256 + minor; GetShouldSendMsgBaseOnFirmwareVersion(18, 3) needs >= 18.3.
     *  0x10 counter     [0x10,0,'C','O','U','N','T'] -> [4,'P',0x10, counter as 4 bytes, high first] (11).
     *                   The device adds 1 to its counter after each 0x0B, 0x0D or 0x12 frame and each constant
     *                   'S' frame other than 'H','E'; 'H','E' Param 0 (start of a USB session) adds 1 too.
     *  0x11 end config  [0x11,0,'E','N','D',pad,pad] -> [4,'P',0x11,0,pad x3] (11).
     *  0x12 reset       [0x12,'R','E','S','E','T',pad] -> [4,'P',0x12,'R',pad x3] (11).
     *  0x13 password    [0x13, 6 chars of the user's device password, padded with pad] -> [4,'P',0x13,'A' if it
     *                   equals the device password else 'N',pad x3] (11); 'N' ends in WrongPasswordException.
     * CONSTANTS: [Id1,Id2,Param,value,op,pad,pad] with op 'G' = get (value sent as pad) or 'S' = send (value
     * stored). Reply [Id1,Id2,Param,value,op,pad,pad] (11) with value = what the device holds after the op;
     * accepted start {Id1,Id2,Param} (Param left out when GetConstantMsgResp.IsPt41ProtocolUsed is false).
     *  'T','V' keeping temp (temp) | 'P','Z' 0 normal, 2 summer | 'N','R' clip according to current 'A'/'N'
     *  'H','V' valve/boiler hysteresis (temp) | 'H',0 device password char Param 0..5 | 'K',0 service password
     *  char Param 0..3 | 'H','E' password enable, Param 0 'N' / 1 'A' | 'M','X' max temp (temp) | 'M','N' min
     *  temp (temp) | 'H','T' regulation: 0 = PI, else hysteresis temp (temp) | 'H','M' min minutes (hysteresis)
     *  | 'P','M' min minutes (PI) | 'P','I' PI interval, minutes | 'P','B' PI bandwidth (temp) | 'T','C'
     *  temperature correction, signed tenths (two's complement, -5.0 -> 0xCE).
     * CONVERTER (Wi-Fi/Ethernet module): ['C',op,n, 4 value bytes] (11) or ['C',op,n, 32 value bytes] (39).
     * op 'G' get constant n (value 0 x4), 'S' set constant n, 'X' run command n (0 x4). Reply ['C',op,n, first 4
     * value bytes] (11): for 'G' the value held, for 'S' the value echoed, for 'X' 'A',pad x3 (command 4: 'A'
     * connected, 'N' not), except commands 6 and 7 below.
     * Constants: 1 type (0 Edit255, 1 Wi-Fi, 2 Ethernet) | 2 IP | 3 mask | 4 gateway | 5 DNS (4 bytes each,
     * first octet first) | 6 DHCP (1/0) | 7 port (high, low) | 8 Wi-Fi coding (0 open, 1 WEP, 2 WPA, 3 WPA2)
     * | 9 SSID | 10 Wi-Fi password (long form: text, 0x00-padded to 32) | 11 kind, firmware number, 0, 0 (kind
     * as WifiEtherConfig.PreDeviceType: 0 PT41, 1 not chosen yet, 2 USB Wi-Fi, 3 Wi-Fi over access point,
     * 4 Wi-Fi and Ethernet, 5 Wi-Fi, 6 Ethernet). Commands: 1 test | 2 write constants
     * to EEPROM | 3 access point mode | 4 connect to the Wi-Fi network | 5 connect Ethernet | 6 scan ->
     * ['C','X',6,count 0..8, 8 x (32 bytes SSID 0x00-padded, coding)] (272) | 7 addresses in use ->
     * ['C','X',7, IP, mask, gateway, DNS (4 bytes each), 0x00 x16] (39).
     */
    public static class CrcFooter
    {
        public static byte[] AddFooter(byte[] data)
        {
            var frame = new byte[data.Length + 4];
            data.CopyTo(frame, 0);
            ushort crc = Compute(data, data.Length);
            frame[data.Length] = (byte)(crc & 0xFF);
            frame[data.Length + 1] = (byte)(crc >> 8);
            frame[data.Length + 2] = 0x0D;
            frame[data.Length + 3] = 0x0A;
            return frame;
        }

        public static bool IsFooterValid(byte[] frame)
        {
            if (frame == null || frame.Length < 5)
            {
                return false;
            }

            int n = frame.Length - 4;
            ushort crc = Compute(frame, n);
            return frame[n] == (byte)(crc & 0xFF) && frame[n + 1] == (byte)(crc >> 8) && frame[n + 2] == 0x0D && frame[n + 3] == 0x0A;
        }

        private static ushort Compute(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
