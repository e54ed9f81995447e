/*
 * Two sensor temperature exceptions that differ only in code: HAL3100_SensorTemperatureError, or
 * HAL3110_SensorTemperatureErrorTEC for the TEC case. Both keep the default
 * cancel-and-show-message instruction.
 */
namespace NIRS_brinelix_HAL.Base
{
    public class SensorTemperatureErrorException : HalException
    {
        public SensorTemperatureErrorException(string message) : base(message,
            Models.Errors.HalError.HalErrorCode.HAL3100_SensorTemperatureError)
        {
        }
    }


    public class SensorTemperatureErrorTECException : HalException
    {
        public SensorTemperatureErrorTECException(string message) : base(message,
            Models.Errors.HalError.HalErrorCode.HAL3110_SensorTemperatureErrorTEC)
        {
        }
    }
}
