/*
 * Raised when sensor skimming fails, with code HAL3120_SensorSkimmingFailed and a default message.
 */
namespace NIRS_brinelix_HAL.Base
{
    public class SkimmingFailedException : HalException
    {
        public SkimmingFailedException(string message="SkimmingFailed") : base(message,
            Models.Errors.HalError.HalErrorCode.HAL3120_SensorSkimmingFailed)
        {
        }
    }
}
