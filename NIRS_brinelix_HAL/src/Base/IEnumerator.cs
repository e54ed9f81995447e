using NIRS_brinelix_HAL.Base.Events;
using System;

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Interface which is responsible to find devices on corresponding connections
    /// </summary>
    public interface IEnumerator : IDisposable
    {
        #region Events

        /// <summary>
        /// Report new valid device address for connection
        /// </summary>
        event EventHandler<DeviceAddressAddedEventArgs> DeviceAdded;

        /// <summary>
        /// The enumeration scan has completed event. Only implemented for BLE.
        /// </summary>
        event EventHandler EnumerationCompleted;
        #endregion

        #region Methods
        /// <summary>
        /// Get connectionType
        /// </summary>
        /// <returns>The connection type which is managed by the enumerator</returns>
        ConnectionType GetConnectionType();

        /// <summary>
        /// Gets all found valid device addresses
        /// </summary>
        /// <returns></returns>
        string[] GetDeviceAddresses();

        /// <summary>
        /// Returns true if Enumerator is still ongoing
        /// </summary>
        /// <returns></returns>
        bool IsScanning();

        /// <summary>
        /// Trial to connect to a device on the relevant ports/adresses
        /// </summary>
        /// <returns>True if device address is available</returns>
        bool ScanForDevicesStart();

        /// <summary>
        /// Trial to connect to a device on the relevant ports/adresses
        /// </summary>
        /// <returns>True if device address is available</returns>
        bool ScanForDevicesStop();
        #endregion
    }
}
