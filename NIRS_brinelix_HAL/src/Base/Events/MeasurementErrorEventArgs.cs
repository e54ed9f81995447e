using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Devices;

namespace NIRS_brinelix_HAL.Base.Events
{

    /// <summary>
    /// Measurement error event arguments
    /// </summary>
    public class MeasurementErrorEventArgs : HalErrorEventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="errorCode"></param>
        public MeasurementErrorEventArgs(HalError errorCode)
            : base(errorCode)
        {
        }
    }
}
