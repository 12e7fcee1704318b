/*
 * Describes a known device with change notification so that bindings follow edits. Every property
 * setter goes through Set, which stores the value and raises PropertyChanged only when the value
 * differs. CopyTo pushes all values into another instance through its setters, so the target
 * raises events only for fields that change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WebModels
{
    public class DeviceModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _name;
        public string Name { get => _name; set => Set(ref _name, value); }

        private string _ipAddress;
        public string IpAddress { get => _ipAddress; set => Set(ref _ipAddress, value); }

        private int _portNumber;
        public int PortNumber { get => _portNumber; set => Set(ref _portNumber, value); }

        /// <summary>
        /// Major version in the high byte, minor in the low byte (see BitHelper.GetUintFromBytes).
        /// </summary>
        private uint _firmwareVersion;
        public uint FirmwareVersion { get => _firmwareVersion; set => Set(ref _firmwareVersion, value); }

        private int _uniqueIdentifier;
        public int UniqueIdentifier { get => _uniqueIdentifier; set => Set(ref _uniqueIdentifier, value); }

        private DeviceType _deviceType;
        public DeviceType DeviceType { get => _deviceType; set => Set(ref _deviceType, value); }

        public void CopyTo(DeviceModelBase target)
        {
            target.Name = Name;
            target.IpAddress = IpAddress;
            target.PortNumber = PortNumber;
            target.FirmwareVersion = FirmwareVersion;
            target.UniqueIdentifier = UniqueIdentifier;
            target.DeviceType = DeviceType;
        }

        /// <summary>
        /// EqualityComparer&lt;T&gt;.Default compares strings by content, so setting an equal value
        /// returns false and raises no event; CallerMemberName supplies the calling property's
        /// name.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
