using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Devices;
using System;

namespace NIRS_brinelix_HAL.Base

{
    /// <summary>
    /// SD Manger interface.
    /// </summary>
    public interface ISDManager : IDisposable
    {
        /// <summary>
        /// Occurs when [queue of devices completed].
        /// </summary>
        event EventHandler<DeviceInfoListEventArgs> DeviceListCompleted;

        /// <summary>
        /// Occurs when [queue of devices updated].
        /// </summary>
        event EventHandler<DeviceInfoEventArgs> DeviceListUpdated;

        /// <summary>
        /// Occurs when there is some generic connection error.
        /// </summary>
        event EventHandler<ConnectionErrorEventArgs> ConnectionError;

        /// <summary>
        /// Occurs when there is a permission error for the connection type.
        /// </summary>
        event EventHandler PermissionError;

        /// <summary>
        /// Occurs when Bluetooth is unavailable.
        /// </summary>
        event EventHandler BluetoothUnavailableError;

        /// <summary>
        /// Refresh the queue of devices for a given connection type.
        /// </summary>
        /// <param name="connectionType"></param>
        void GetDeviceList(ConnectionType connectionType);

        /// <summary>
        /// Stop BLE enumerating
        /// </summary>
        void StopBleEnumerating();

        /// <summary>
        /// Retrieves a valid device interface given the device address.
        /// </summary>
        /// <param name="connectionType">Connection Type</param>
        /// <param name="address">Device Address</param>
        /// <returns>Device</returns>
        IDevice GetDevice(ConnectionType connectionType, string address);
    }
}
