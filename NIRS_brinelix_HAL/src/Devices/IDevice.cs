using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Models;
using System;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// interface for a device indipendently from device type.
    /// </summary>
    public interface IDevice : IDisposable, ICalibration
    {
        /// <summary>
        /// Occurs when [device disconnected].
        /// </summary>
        event EventHandler<DeviceInfoEventArgs> DeviceDisconnected;

        /// <summary>
        /// Occurs when [button pressed].
        /// </summary>
        event EventHandler<ButtonEventArgs> ButtonPressed;

        /// <summary>
        /// Occurs when [generic error].
        /// </summary>
        event EventHandler<GenericErrorEventArgs> GenericError;

        /// <summary>
        /// Gets the information of the device.
        /// e.g. logoAddress, serial number, device id etc.
        /// </summary>
        /// <value>
        /// The device information.
        /// </value>
        DeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Gets the current status as response from the device (e.g. main state, min-max values, alive counter, etc)
        /// </summary>
        /// <value>
        /// The device status.
        /// </value>      
        DeviceStatus DeviceStatus { get; }

        /// <summary>
        /// initializes the measurement on the device.
        /// </summary>
        /// <returns></returns>
        void InitializeMeasurement();

        /// <summary>
        /// Initializes the device.
        /// </summary>
        /// <returns></returns>
        Boolean InitializeDevice();
    }    
}
