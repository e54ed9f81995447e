using NIRS_brinelix_HAL.Base.Events;
using System;
using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// Enables a device implementing this interface to be updatable via BLE, USB or UART.
    /// </summary>
    public interface IFirmwareUpdateAsync
    {
        /// <summary>
        /// Event for retrieving the progress of the firmware update.
        /// </summary>
        event EventHandler<FirmWareUpdateProgessEventArgs> FirmWareUpdateProgress;

        /// <summary>
        /// Updates the devices firmware.
        /// </summary>
        /// <param name="firmwareByteArray">The firmware.</param>
        /// <returns></returns>
        Task<Boolean> UpdateFirmwareAsync(Byte[] firmwareByteArray);
    }
}
