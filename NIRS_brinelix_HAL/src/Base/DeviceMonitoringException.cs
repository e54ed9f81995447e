/*
 * Raised for device monitoring failures with code BLE0030_DeviceMonitoring and a default message.
 */
namespace NIRS_brinelix_HAL.Base
{
    public class DeviceMonitoringException : HalException
    {
        public DeviceMonitoringException(string message = "DeviceMonitoring") : base(message,
            Models.Errors.HalError.HalErrorCode.BLE0030_DeviceMonitoring)
        {
        }
    }
}
