/*
 * Signals a drained device battery as a HalException carrying error code
 * HAL3020_DeviceBatteryEmpty.
 */
using NIRS_brinelix_HAL.Base.Models.Errors;

namespace NIRS_brinelix_HAL.Base
{
    public class BatteryEmptyErrorException : HalException
    {
        public BatteryEmptyErrorException(string message)
            : base(message, Models.Errors.HalError.HalErrorCode.HAL3020_DeviceBatteryEmpty)
        {
        }
    }
}
