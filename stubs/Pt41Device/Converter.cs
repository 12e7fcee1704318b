// Stands in for the controller's Wi-Fi/Ethernet converter: its constants, the networks in range and the
// addresses it takes; frames as the CONVERTER part of the library's comment in ComProtocolBase/Crc.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pt41Device
{
    public class Converter
    {
        public class Network
        {
            public string Ssid;
            public byte Coding;
            public string Password;
        }

        // Constant n (1..11): 4 bytes, or 32 for SSID and password. Constant 11 starts as kind 0, firmware 0.
        public Dictionary<byte, byte[]> Constants { get; } = Enumerable.Range(1, 11).ToDictionary(n => (byte)n, n => new byte[n == 9 || n == 10 ? 32 : 4]);

        // At most 8 are reported by a scan.
        public List<Network> Networks { get; } = new List<Network>();

        // IP, mask, gateway, DNS that a DHCP server gives.
        public byte[] DhcpLease { get; set; } = { 127, 0, 0, 1, 255, 0, 0, 0, 127, 0, 0, 1, 127, 0, 0, 1 };

        // IP, mask, gateway, DNS in use; zero until a connect or the access-point mode.
        public byte[] AddressesInUse { get; private set; } = new byte[16];

        public int EepromWrites { get; private set; }

        // "SSID:coding:password", coding 0..3 as in the frames; no password: an open network.
        public void AddNetwork(string text)
        {
            var parts = text.Split(':');
            Networks.Add(new Network { Ssid = parts[0], Coding = byte.Parse(parts.ElementAtOrDefault(1) ?? "0"), Password = parts.ElementAtOrDefault(2) ?? "" });
        }

        public byte[] Handle(byte[] d)
        {
            byte n = d[2];
            if (d[1] == 'G' || d[1] == 'S')
            {
                if (!Constants.ContainsKey(n))
                {
                    return null;
                }
                if (d[1] == 'S')
                {
                    Constants[n] = d.Skip(3).Take(Constants[n].Length).ToArray();
                }
                return Reply(d, Constants[n].Take(4).ToArray());
            }
            bool ok = true;
            switch (d[1] == 'X' ? n : 0)
            {
                case 1:
                    break;
                case 2:
                    EepromWrites++;
                    break;
                case 3:
                case 5:
                    AddressesInUse = Taken();
                    break;
                case 4:
                    string ssid = Text(9);
                    ok = Networks.Any(w => w.Ssid == ssid && (w.Password == "" || w.Password == Text(10)));
                    AddressesInUse = ok ? Taken() : new byte[16];
                    break;
                case 6:
                    var list = Networks.Take(8).ToList();
                    var records = new byte[8 * 33];
                    for (int i = 0; i < list.Count; i++)
                    {
                        Encoding.UTF8.GetBytes(list[i].Ssid).Take(32).ToArray().CopyTo(records, 33 * i);
                        records[33 * i + 32] = list[i].Coding;
                    }
                    return Reply(d, new[] { (byte)list.Count }.Concat(records).ToArray());
                case 7:
                    return Reply(d, AddressesInUse.Concat(new byte[16]).ToArray());
                default:
                    return null;
            }
            return Reply(d, new[] { (byte)(ok ? 'A' : 'N'), FrameHandler.Pad, FrameHandler.Pad, FrameHandler.Pad });
        }

        // With DHCP the lease, else the IP, mask, gateway and DNS constants.
        private byte[] Taken()
        {
            return Constants[6][0] == 1 ? DhcpLease : Enumerable.Range(2, 4).SelectMany(c => Constants[(byte)c]).ToArray();
        }

        private string Text(byte n)
        {
            return Encoding.UTF8.GetString(Constants[n]).TrimEnd('\0');
        }

        private static byte[] Reply(byte[] d, byte[] value)
        {
            return d.Take(3).Concat(value).ToArray();
        }
    }
}
