using NIRS_brinelix_HAL.Base.Models;
using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Contains information about the current diveStatus
    /// </summary>
    public class DeviceStatusEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        public DeviceStatusEventArgs(DeviceStatus deviceStatus)
        {
            // Stored as given with no null check, and the property has no setter.
            DeviceStatus = deviceStatus;
        }

        /// <summary>
        /// Gets the device status.
        /// </summary>
        /// <value>
        /// The device status.
        /// </value>
        public DeviceStatus DeviceStatus { get; }
    }
}
