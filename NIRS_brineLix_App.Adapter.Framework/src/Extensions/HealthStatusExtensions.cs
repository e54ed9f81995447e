/*
 * Converts the app's calibration health status into the library's HealthStatus type, copying
 * CalibrationFailed and InterpretedHealthStatus, so it can be used with the library's calibration
 * sanity services.
 */
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Services.CalibrationSanity;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class HealthStatusExtensions
    {
        /// <summary>
        /// Passes InterpretedHealthStatus to the library unchanged.
        /// </summary>
        public static HealthStatus ConvertToHealthStatus(this NIRS_brineLix_App.Models.Calibration.HealthStatus @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            // Each call returns a new library object rather than reusing one.
            return new HealthStatus
            {
                CalibrationFailed = @this.CalibrationFailed,
                InterpretedHealthStatus = @this.InterpretedHealthStatus,
            };
        }
    }
}
