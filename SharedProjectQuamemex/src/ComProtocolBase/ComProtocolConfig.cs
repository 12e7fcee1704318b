/*
 * Holds the connection state and the controller's constants as properties whose setters all go
 * through ConfigBase.Set. The static Instance is the object the message classes read when they
 * build frames and write when they save replies, so it must be assigned before any of them runs.
 * Constant properties start from defaults and are overwritten by the Get...MsgResp save actions.
 * The Send...MsgResp classes turn them back into bytes when each frame is built.
 */
using System;
using SharedProjectQuamemex.CustomTypes;
using SQLite;

namespace SharedProjectQuamemex.ComProtocolBase
{
    /// <summary>
    /// Connection state and the controller's constants, one row per configuration database.
    /// </summary>
    public class ComProtocolConfig : ConfigBase
    {
        /// <summary>
        /// Marked Ignore so SQLite maps no column for the shared instance; every message class
        /// reaches the configuration through this property, not through a row it loads itself.
        /// </summary>
        [Ignore]
        public static ComProtocolConfig Instance { get; set; }

        private bool _isAnyDeviceConnected;
        public bool IsAnyDeviceConnected { get => _isAnyDeviceConnected; set => Set(ref _isAnyDeviceConnected, value); }

        private bool _isUsbConnected;
        public bool IsUsbConnected { get => _isUsbConnected; set => Set(ref _isUsbConnected, value); }

        private bool _isInServiceMode;
        public bool IsInServiceMode { get => _isInServiceMode; set => Set(ref _isInServiceMode, value); }

        /// <summary>
        /// Filled by GetCounterMsgResp from four reply bytes, high first; bytes 0,0,1,2 give 258.
        /// </summary>
        private uint _counter;
        public uint Counter { get => _counter; set => Set(ref _counter, value); }

        /// <summary>
        /// Starts at 1 rather than 0, so a selection exists before the user picks one.
        /// </summary>
        private int _selectedProgramId = 1;
        public int SelectedProgramId { get => _selectedProgramId; set => Set(ref _selectedProgramId, value); }

        private string _ipAddressOfDevice;
        public string IpAddressOfDevice { get => _ipAddressOfDevice; set => Set(ref _ipAddressOfDevice, value); }

        private int _portNumber;
        public int PortNumber { get => _portNumber; set => Set(ref _portNumber, value); }

        private string _devicePasswordSetByUser;
        public string DevicePasswordSetByUser { get => _devicePasswordSetByUser; set => Set(ref _devicePasswordSetByUser, value); }

        /// <summary>
        /// Filled by GetCurrentTimeMsgRsp, only when the device firmware is at least 18.3.
        /// </summary>
        private DateTime _timeFromDevice;
        public DateTime TimeFromDevice { get => _timeFromDevice; set => Set(ref _timeFromDevice, value); }

        private bool _isOutputOn;
        public bool IsOutputOn { get => _isOutputOn; set => Set(ref _isOutputOn, value); }

        // Constants kept by the controller; the defaults hold until they are read from it.
        private double _tempRangeMin = 5;
        /// <summary>
        /// Sent as half degrees through GetByteFromTemp, so the default 5 goes out as 10 and the
        /// default 35 below as 70.
        /// </summary>
        public double TempRangeMin { get => _tempRangeMin; set => Set(ref _tempRangeMin, value); }

        private double _tempRangeMax = 35;
        public double TempRangeMax { get => _tempRangeMax; set => Set(ref _tempRangeMax, value); }

        private double _keepingTemp = 10;
        public double KeepingTemp { get => _keepingTemp; set => Set(ref _keepingTemp, value); }

        private bool _isNormalNotSummerMode = true;
        public bool IsNormalNotSummerMode { get => _isNormalNotSummerMode; set => Set(ref _isNormalNotSummerMode, value); }

        /// <summary>
        /// When true, SendHysteresisTempMsgResp sends HysteresisTemp; when false it sends 0, which
        /// the controller reads as PI regulation.
        /// </summary>
        private bool _isHysteresisSelected = true;
        public bool IsHysteresisSelected { get => _isHysteresisSelected; set => Set(ref _isHysteresisSelected, value); }

        /// <summary>
        /// Stays 0 until read or set; with hysteresis selected, 0 is still sent as byte 1 (0.5
        /// degrees), so it is never taken for PI.
        /// </summary>
        private double _hysteresisTemp;
        public double HysteresisTemp { get => _hysteresisTemp; set => Set(ref _hysteresisTemp, value); }

        /// <summary>
        /// Whole minutes; the send classes cast these doubles to byte, so 4.7 goes out as 4.
        /// </summary>
        private double _minMinutesNumberHyst;
        public double MinMinutesNumberHyst { get => _minMinutesNumberHyst; set => Set(ref _minMinutesNumberHyst, value); }

        private double _piIntervalLength;
        public double PiIntervalLength { get => _piIntervalLength; set => Set(ref _piIntervalLength, value); }

        private double _minMinutesNumberPi;
        public double MinMinutesNumberPi { get => _minMinutesNumberPi; set => Set(ref _minMinutesNumberPi, value); }

        private double _piBandwidth;
        public double PiBandwidth { get => _piBandwidth; set => Set(ref _piBandwidth, value); }

        /// <summary>
        /// Signed tenths on the wire: -5.0 is sent as -50, byte 0xCE, and 0xCE reads back as -5.0.
        /// </summary>
        private double _tempCorrection;
        public double TempCorrection { get => _tempCorrection; set => Set(ref _tempCorrection, value); }

        private double _hysteresisValveBoiler;
        public double HysteresisValveBoiler { get => _hysteresisValveBoiler; set => Set(ref _hysteresisValveBoiler, value); }
    }
}
