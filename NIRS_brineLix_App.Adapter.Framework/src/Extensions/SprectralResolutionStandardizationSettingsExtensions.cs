/*
 * Copies the app's spectral resolution standardization settings (coefficients, repeat boundary and
 * target FWHM) into the framework type SprectralResolutionStandardizationSettings.
 * HardwareSetupExtensions places the result in DeviceSetup.SRS.
 */
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class SprectralResolutionStandardizationSettingsExtensions
    {
        public static SprectralResolutionStandardizationSettings ConvertToSprectralResolutionStandardizationSettings(this SpectralResolutionStandardizationSettings @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return new SprectralResolutionStandardizationSettings
            {
                Coefficients = @this.Coefficients,
                RepeatBoundary = @this.RepeatBoundary,
                TargetFWHM = @this.TargetFWHM
            };
        }
    }
}
