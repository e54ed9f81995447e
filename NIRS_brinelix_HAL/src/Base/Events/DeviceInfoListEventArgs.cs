using NIRS_brinelix_HAL.Base.Models;
using System.Collections.Generic;
using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Device information for list of devices
    /// </summary>
    public class DeviceInfoListEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        public DeviceInfoListEventArgs(List<DeviceInfo> deviceConnectionInfoList)
        {
            // The list reference is kept, not copied, so changes made to it later are seen by
            // every holder of these args.
            DeviceConnectionInfoList = deviceConnectionInfoList;
        }

        /// <summary>
        /// Gets the device connection information.
        /// </summary>
        /// <value>
        /// The device connection information.
        /// </value>
        public List<DeviceInfo> DeviceConnectionInfoList { get; }
    }
}
