// Stands in for the PT41 controller's memory: zones, day programs, constants, passwords, counter, clock, converter.
using System;
using System.Collections.Generic;

namespace Pt41Device
{
    public class DeviceMemory
    {
        public const int ZonesCount = 32;
        public const int DaysCount = 7;
        public const int EntriesPerDay = 6;

        public DeviceMemory()
        {
            SetFactoryValues();
        }

        public Zone[] Zones { get; private set; }

        // Raw constant bytes by their two identifier characters, e.g. "TV" (keeping temp, half degrees).
        public Dictionary<string, byte> Constants { get; private set; }

        // 6 characters; 0x20 where no character is set.
        public char[] Password { get; private set; }

        // 4 characters.
        public char[] ServicePassword { get; private set; }

        public uint Counter { get; set; }

        public byte FirmwareMajor { get; set; } = 18;

        public byte FirmwareMinor { get; set; } = 3;

        public byte ConnectedZonesCount { get; set; } = ZonesCount;

        public ushort UniqueIdentifier { get; set; } = 0x1234;

        public TimeSpan ClockOffset { get; set; }

        public DateTime Clock
        {
            get { return DateTime.Now + ClockOffset; }
            set { ClockOffset = value - DateTime.Now; }
        }

        public bool IsConfigurationEnded { get; set; }

        public Converter Converter { get; } = new Converter();

        // What a factory reset restores; the counter, firmware, identifier and clock stay.
        public void SetFactoryValues()
        {
            Zones = new Zone[ZonesCount];
            for (int i = 0; i < ZonesCount; i++)
            {
                Zones[i] = new Zone();
            }
            Constants = new Dictionary<string, byte>
            {
                ["TV"] = 16, ["PZ"] = 0, ["NR"] = (byte)'N', ["HV"] = 2, ["HE"] = (byte)'N', ["MX"] = 60, ["MN"] = 10,
                ["HT"] = 1, ["HM"] = 5, ["PM"] = 5, ["PI"] = 10, ["PB"] = 4, ["TC"] = 0
            };
            Password = "      ".ToCharArray();
            ServicePassword = "    ".ToCharArray();
        }

        public class Zone
        {
            public Zone()
            {
                int[] hours = { 6, 8, 12, 14, 17, 22 };
                for (int day = 0; day < DaysCount; day++)
                {
                    for (int e = 0; e < EntriesPerDay; e++)
                    {
                        Times[day, e] = TimeSpan.FromHours(hours[e]);
                        Temps[day, e] = e % 2 == 0 ? 21 : 18;
                    }
                }
            }

            public double AutoTemp { get; set; } = 21;

            public double ManuTemp { get; set; } = 21;

            // As ZoneModel.GetFlagsByte: bit0 auto, bit1 manual, bit2 switched off, bit4 no priority, bit5 thermostat, bit7 keeping temp.
            public byte Flags { get; set; } = 0x01;

            public double CurrentTemp { get; set; } = 20.5;

            // Only zones 7, 15, 23, 31 (pump) and 8, 16, 24, 32 (boiler) can have one.
            public bool HasPumpOrBoiler { get; set; }

            public bool IsOutputOn { get; set; }

            public bool IsStateUnknown { get; set; }

            // [day 0 = Monday .. 6, entry 0..5]
            public TimeSpan[,] Times { get; } = new TimeSpan[DaysCount, EntriesPerDay];

            public double[,] Temps { get; } = new double[DaysCount, EntriesPerDay];
        }
    }
}
