using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Event Arguments for DeviceAddressAdded
    /// </summary>
    public class DeviceAddressAddedEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        public DeviceAddressAddedEventArgs(string deviceAddress, ConnectionType connectionType)
        {
            // This overwrites the empty-string initializer, so DeviceAddress holds whatever is
            // passed, null included.
            DeviceAddress = deviceAddress;
            ConnectionType = connectionType;
        }

        /// <summary>
        /// Gets the device address.
        /// </summary>
        /// <value>
        /// The device address.
        /// </value>
        public string DeviceAddress { get; } = string.Empty;

        /// <summary>
        /// Gets the type of the connection.
        /// </summary>
        /// <value>
        /// The type of the connection.
        /// </value>
        public ConnectionType ConnectionType { get; }
    }
}
