using NIRS_brinelix_HAL.Base.Models;
using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Includes all relevant device information
    /// </summary>
    public class DeviceInfoEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        public DeviceInfoEventArgs(DeviceInfo deviceConnectionInfo)
        {
            // Stored without a null check, so handlers must cope with whatever value the raiser
            // passes.
            DeviceConnectionInfo = deviceConnectionInfo;
        }

        /// <summary>
        /// Gets the device connection information.
        /// </summary>
        /// <value>
        /// The device connection information.
        /// </value>
        public DeviceInfo DeviceConnectionInfo { get; }
    }
}
