/*
 * Handles hardware with no specific support: it reports unknown settings and rejects any
 * integration-time change.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Adapter.HAL.Error;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    internal class DefaultDeviceHandler : IHardwareSpecificsHandler
    {
        /// <summary>
        /// Get-only with no initializer, so it stays false.
        /// </summary>
        public bool IsIntegrationTimeAdjustable { get; }

        public HardwareSettings Init() => HardwareSettings.Unknown;

        public Task<HardwareSettings> RequestSettingsChange(HardwareSettingsChangeRequest changeRequest)
        {
            // A request without an integration time succeeds with unknown settings. Any value
            // yields a faulted task instead of a synchronous throw, so callers see the error when
            // awaiting.
            if (changeRequest.IntegrationTimeInSec == null)
            {
                return Task.FromResult(HardwareSettings.Unknown);
            }

            return Task.FromException<HardwareSettings>(
                new HalAdapterException(ErrorIdentifier.HardwareNotSupported));
        }
    }
}
