using NIRS_brinelix_HAL.Base.Models;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// triNIRS-SD0H and SD0x interface.
    /// </summary>
    public interface IDevTriNIRSD0X : IDevice

    {
        /// <summary>
        /// Measurement duration in seconds.
        /// </summary>
        float MeasurementDurationInS { get; set; }

        /// <summary>
        /// Reset the open-port calibration values.
        /// </summary>
        void ResetOpenPortCalibration();

        /// <summary>
        /// Save the open-port calibration values to EEPROM.
        /// </summary>
        void SaveOpenPortCalibration();
    }
}
