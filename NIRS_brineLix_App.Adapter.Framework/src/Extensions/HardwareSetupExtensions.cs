/*
 * Builds a framework DeviceSetup from the app's HardwareSetup for
 * DeviceInfoService.GetDeviceSetup. Only SRS is set, and it is converted by
 * ConvertToSprectralResolutionStandardizationSettings.
 */
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_Framework.Models.Devices;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class HardwareSetupExtensions
    {
        public static DeviceSetup ConvertToDeviceSetup(this HardwareSetup @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return new DeviceSetup
            {
                SRS = @this.SRS.ConvertToSprectralResolutionStandardizationSettings()
            };
        }
    }
}
