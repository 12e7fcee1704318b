// Stands in for the PT41 controller's firmware: reads one request frame and computes the reply from memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pt41Device
{
    // Layouts as the library's comment in ComProtocolBase/Crc states them: data + CRC-16/MODBUS (low, high) + CR LF.
    public class FrameHandler
    {
        internal const byte Pad = 0x20;
        private readonly DeviceMemory _memory;

        public FrameHandler(DeviceMemory memory)
        {
            _memory = memory;
        }

        // Every request frame read, in order.
        public List<byte[]> Received { get; } = new List<byte[]>();

        public static ushort Crc(IReadOnlyList<byte> data, int count)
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

        public static bool HasValidFooter(IReadOnlyList<byte> frame, int length)
        {
            int n = length - 4;
            ushort crc = Crc(frame, n);
            return frame[n] == (byte)crc && frame[n + 1] == (byte)(crc >> 8) && frame[n + 2] == 0x0D && frame[n + 3] == 0x0A;
        }

        public static byte[] WithFooter(byte[] data)
        {
            ushort crc = Crc(data, data.Length);
            return data.Concat(new[] { (byte)crc, (byte)(crc >> 8), (byte)0x0D, (byte)0x0A }).ToArray();
        }

        // The app's WrongDataMsgRsp ('Q','W', Param 0) accepts 'Q','W',0 as its reply start.
        public byte[] WrongDataReply()
        {
            return WithFooter(new byte[] { (byte)'Q', (byte)'W', 0, Pad, Pad, Pad, Pad });
        }

        public byte[] Handle(byte[] frame)
        {
            lock (_memory)
            {
                Received.Add(frame);
                byte[] data = frame.Take(frame.Length - 4).ToArray();
                byte[] reply = data[0] == 'C' ? _memory.Converter.Handle(data) : data.Length == 7 ? HandleShort(data) : HandleLong(data);
                return reply == null ? WrongDataReply() : WithFooter(reply);
            }
        }

        private byte[] Ok(byte command, params byte[] rest)
        {
            var reply = new byte[] { 4, (byte)'P', command, Pad, Pad, Pad, Pad };
            rest.CopyTo(reply, 3);
            return reply;
        }

        private byte[] HandleShort(byte[] d)
        {
            var m = _memory;
            switch (d[0])
            {
                case 0x0A:
                    return Ok(0x0A, m.ConnectedZonesCount, (byte)m.UniqueIdentifier, (byte)(m.UniqueIdentifier >> 8));
                case 0x0C:
                    return GetZones(d[1]);
                case 0x8D:
                    return GetDays(d[2]);
                case 0x0E:
                    m.Clock = new DateTime(2000 + d[1], d[2], d[3], d[4], d[5], d[6]);
                    m.Counter++;
                    return Ok(0x0E);
                case 0x8E:
                    var c = m.Clock;
                    return new byte[] { 0x8E, (byte)(c.Year - 2000), (byte)c.Month, (byte)c.Day, (byte)c.Hour, (byte)c.Minute, (byte)c.Second };
                case 0x0F:
                    return Ok(0x0F, 0, m.FirmwareMajor, m.FirmwareMinor);
                case 0x10:
                    return Ok(0x10, (byte)(m.Counter >> 24), (byte)(m.Counter >> 16), (byte)(m.Counter >> 8), (byte)m.Counter);
                case 0x11:
                    m.IsConfigurationEnded = true;
                    return Ok(0x11, 0);
                case 0x12:
                    m.SetFactoryValues();
                    m.Counter++;
                    return Ok(0x12, (byte)'R');
                case 0x13:
                    m.IsConfigurationEnded = false;
                    return Ok(0x13, d.Skip(1).Select(b => (char)b).SequenceEqual(m.Password) ? (byte)'A' : (byte)'N');
                default:
                    return Constant(d);
            }
        }

        private byte[] GetZones(byte sub)
        {
            var reply = new byte[35];
            reply[0] = 0x0C;
            reply[1] = sub;
            reply[2] = _memory.ConnectedZonesCount;
            for (int i = 0; i < DeviceMemory.ZonesCount; i++)
            {
                var z = _memory.Zones[i];
                double whole = Math.Truncate(z.CurrentTemp);
                int tenths = (int)Math.Round(Math.Abs(z.CurrentTemp - whole) * 10);
                switch (sub)
                {
                    case 0: reply[3 + i] = TempByte(z.AutoTemp); break;
                    case 1: reply[3 + i] = TempByte(z.ManuTemp); break;
                    case 2: reply[3 + i] = z.Flags; break;
                    // Bit 7 sign, bits 0-6 whole degrees; tenths in bits 0-3, bit5 pump/boiler, bit6 output on, bit7 state unknown.
                    case 4: reply[3 + i] = (byte)(Math.Min(Math.Abs(whole), 127) + (z.CurrentTemp < 0 ? 128 : 0)); break;
                    case 5: reply[3 + i] = (byte)(Math.Min(tenths, 9) | (z.HasPumpOrBoiler ? 0x20 : 0) | (z.IsOutputOn ? 0x40 : 0) | (z.IsStateUnknown ? 0x80 : 0)); break;
                    default: return null;
                }
            }
            return reply;
        }

        private byte[] GetDays(byte zoneId)
        {
            if (zoneId < 1 || zoneId > DeviceMemory.ZonesCount)
            {
                return null;
            }
            var z = _memory.Zones[zoneId - 1];
            var reply = new byte[87];
            reply[0] = 0x8D;
            reply[1] = zoneId;
            for (int day = 0; day < DeviceMemory.DaysCount; day++)
            {
                for (int e = 0; e < DeviceMemory.EntriesPerDay; e++)
                {
                    reply[3 + 12 * day + 2 * e] = (byte)((int)z.Times[day, e].TotalMinutes / 10);
                    reply[4 + 12 * day + 2 * e] = TempByte(z.Temps[day, e]);
                }
            }
            return reply;
        }

        private byte[] HandleLong(byte[] d)
        {
            var m = _memory;
            if (d[0] == 0x0B && d[1] <= 2)
            {
                for (int i = 0; i < DeviceMemory.ZonesCount; i++)
                {
                    var z = m.Zones[i];
                    byte b = d[3 + i];
                    if (d[1] == 0) z.AutoTemp = b / 2.0;
                    else if (d[1] == 1) z.ManuTemp = b / 2.0;
                    else z.Flags = b;
                }
                m.Counter++;
                return Ok(0x0B, d[1]);
            }
            if (d[0] == 0x0D && d[1] >= 1 && d[1] <= DeviceMemory.ZonesCount && d[2] < DeviceMemory.DaysCount)
            {
                var z = m.Zones[d[1] - 1];
                for (int e = 0; e < DeviceMemory.EntriesPerDay; e++)
                {
                    z.Times[d[2], e] = TimeSpan.FromMinutes(d[3 + 2 * e] * 10);
                    z.Temps[d[2], e] = d[4 + 2 * e] / 2.0;
                }
                m.Counter++;
                return Ok(0x0D, d[1], d[2]);
            }
            return null;
        }

        // [Id1, Id2, Param, value, op 'G' or 'S', pad, pad] -> the same with the value held after the op.
        private byte[] Constant(byte[] d)
        {
            var m = _memory;
            string id = new string(new[] { (char)d[0], (char)d[1] });
            char[] chars = id == "H\0" ? m.Password : id == "K\0" ? m.ServicePassword : null;
            if ((chars == null && !m.Constants.ContainsKey(id)) || (chars != null && d[2] >= chars.Length) || (d[4] != 'G' && d[4] != 'S'))
            {
                return null;
            }
            if (d[4] == 'S')
            {
                if (chars != null)
                {
                    chars[d[2]] = (char)d[3];
                }
                else
                {
                    m.Constants[id] = d[3];
                }
                // Param 0 of 'H','E' starts a USB session, which also adds 1.
                m.Counter++;
                if (id == "HE" && d[2] == 0)
                {
                    m.IsConfigurationEnded = false;
                }
            }
            byte value = chars != null ? (byte)chars[d[2]] : m.Constants[id];
            return new byte[] { d[0], d[1], d[2], value, d[4], Pad, Pad };
        }

        private static byte TempByte(double temp)
        {
            return (byte)Math.Round(Math.Min(Math.Max(temp, 0), 127.5) * 2);
        }
    }
}
