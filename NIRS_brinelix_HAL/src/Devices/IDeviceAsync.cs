using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Models;
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// interface for a device indipendently from device type.
    /// </summary>
    public interface IDeviceAsync : ICalibrationAsync, IDisposable
    {
        /// <summary>
        /// Occurs when [device disconnected] with all the information
        /// </summary>
        event EventHandler<DeviceInfoEventArgs> DeviceDisconnected;

        /// <summary>
        /// Only occour during calibration procedures
        /// </summary>
        event EventHandler<ButtonEventArgs> ButtonPressed;

        /// <summary>
        /// Occurs when [generic error] appear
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
        /// <returns>Spectral or Health status depending on devicte sub type</returns>
        DeviceStatus DeviceStatus { get;}

        /// <summary>
        /// Gets the current status as response from the device (e.g. main state, min-max values, alive counter, etc)
        /// </summary>
        /// <returns>Spectral or Health status depending on devicte sub type</returns>
        BehaviorSubject<DeviceStatus> DeviceStatusSubject { get; }

        /// <summary>
        /// set all custom settings after a connection was established.
        /// </summary>
        /// <returns></returns>
        Task<Measurement> InitializeMeasurementAsync();

        /// <summary>
        /// Initializes the device.
        /// </summary>
        /// <returns></returns>
        Task<DeviceInitializationResponse> InitializeDeviceAsync();
    }    
}
