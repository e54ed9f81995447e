using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Models.Devices
{
    /// <summary>
    /// Encapsulates setup infomation about how the device is configured.
    /// There is currently no interface for configurating through this
    /// </summary>
    public class DeviceSetup
    {
        /// <summary>
        /// The SRS settings intended to use to standardize the sprectrum to a more desirable resolution
        /// See 'Performing spectral resolution normalization among devices based on a mathematical approach designed for handhold, low-cost micro- '… (2017)
        /// </summary>
        public SprectralResolutionStandardizationSettings SRS { get; set; }
    }
}
