/*
 * Holds a NIRone scanner's identity and status values, parsed from one fixed-width info string,
 * plus error flags and a battery level that other code sets later.
 */
using NIRS_brinelix_HAL.Device.NIRone;

namespace NIRS_brinelix_HAL.Device.NIRone
{
    public class DeviceInfo
    {
        public string SerialNumber { get; private set; }
        public string SoftwareVersion { get; private set; }
        public string SensorFirmwareVersion { get; private set; }
        public string UbloxModuleFirmwareVersion { get; private set; }
        public uint BatteryLevel { get; private set; }
        private uint InactivityTimer { get; set; }
        public uint MinWavelength { get; private set; }
        public uint MaxWavelength { get; private set; }
        private string GeneralError { get; set; }
        public bool ScannerSignificantMovementDetected { get; private set; }

        public DeviceInfo()
        {

        }

        /// <summary>
        /// Only a string of exactly 39 characters is parsed, and any other length leaves every
        /// property null or zero. The fields sit at fixed offsets: serial 0-10, software 11-16,
        /// sensor firmware 17-26, module firmware 27-31, battery 32, inactivity 33-34, minimum
        /// wavelength 35-36 and maximum wavelength 37-38.
        /// </summary>
        public DeviceInfo(string deviceInfo)
        {
            if (deviceInfo.Length == 39)
            {
                this.SerialNumber = deviceInfo.Substring(0, 11);
                this.SoftwareVersion = deviceInfo.Substring(11, 6);
                this.SensorFirmwareVersion = deviceInfo.Substring(17, 10);
                this.UbloxModuleFirmwareVersion = deviceInfo.Substring(27, 5);
                // The numeric fields go through CastToUInt32, which combines character codes
                // rather than parsing digits.
                this.BatteryLevel = NirOneHelper.CastToUInt32(deviceInfo.Substring(32, 1));
                this.InactivityTimer = NirOneHelper.CastToUInt32(deviceInfo.Substring(33, 2));
                this.MinWavelength = NirOneHelper.CastToUInt32(deviceInfo.Substring(35, 2));
                this.MaxWavelength = NirOneHelper.CastToUInt32(deviceInfo.Substring(37, 2));
            }
        }

        public void UpdateBatteryLevel(uint level)
        {
            BatteryLevel = level;
        }

        /// <summary>
        /// Returns an anonymous object, so callers read the two values through reflection or
        /// serialization. This is the only way GeneralError leaves the class.
        /// </summary>
        public object GetErrorStatus()
        {
            return new { scannerSignificantMovementDetected = ScannerSignificantMovementDetected, GeneralError };
        }

        public void SetErrorStatus(bool scannerSignificantMovementDetected)
        {
            ScannerSignificantMovementDetected = scannerSignificantMovementDetected;
        }

        public void SetErrorStatus(string generalError)
        {
            GeneralError = generalError;
        }
    }
}
