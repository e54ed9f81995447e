using System;

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// functions only for checking connections and gettin information form them
    /// </summary>
    public interface IBareConnection : IDisposable
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        DeviceType DeviceType { get; }

        /// <summary>
        /// Get ComInfometa information as
        /// e.g. manufactorer, vid, pid, used for firmware updates
        /// </summary>
        /// <value>
        /// The com information.
        /// </value>
        ComInfo ComInfo { get; }

        /// <summary>
        /// Gets the device address (e.g. a MAC address).
        /// </summary>
        /// <value>
        /// The device address.
        /// </value>
        string DeviceAddress { get; }
    }
}
