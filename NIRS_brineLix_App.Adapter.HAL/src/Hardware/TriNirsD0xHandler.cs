/*
 * Exposes the measurement duration in seconds of a TriNIRS D0X device as an adjustable integration
 * time. Init must run first, because it records the starting duration that RequestSettingsChange
 * falls back to when a request gives no integration time. Without Init, such a request would set
 * the duration to 0. The write runs on a thread-pool thread, and any failure is logged and
 * rethrown as a HalAdapterException.
 */
using System;
using System.Threading.Tasks;
using NIRS_brinelix_HAL.Devices;
using NIRS_brineLix_App.Adapter.HAL.Error;
using NIRS_brineLix_App.Adapter.HAL.Logging;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Services.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    internal class TriNirsD0xHandler : IHardwareSpecificsHandler
    {
        public bool IsIntegrationTimeAdjustable { get; } = true;

        private readonly IDevTriNIRSD0X _device;
        private readonly ILoggingService _loggingService;

        private float _initialIntegrationTimeInSec;

        public TriNirsD0xHandler(IDevTriNIRSD0X device, ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(device, nameof(device));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _device = device;
            _loggingService = loggingService;
        }

        public HardwareSettings Init()
        {
            _initialIntegrationTimeInSec = _device.MeasurementDurationInS;

            return new HardwareSettings(_device.MeasurementDurationInS);
        }

        public async Task<HardwareSettings> RequestSettingsChange(HardwareSettingsChangeRequest changeRequest)
        {
            Preconditions.ThrowIfNull(changeRequest, nameof(changeRequest));

            try
            {
                // Example: if Init read 0.5, a request with null restores 0.5, and a request of
                // 1.0 sets 1.0.
                var integrationTimeInSec = changeRequest.IntegrationTimeInSec ?? _initialIntegrationTimeInSec;

                // Skips the device write when the value already matches, using an exact float
                // comparison.
                if (_device.MeasurementDurationInS != integrationTimeInSec)
                {
                    await Task.Run(() =>
                    {
                        _device.MeasurementDurationInS = integrationTimeInSec;
                    });
                }

                // Reads the value back from the device instead of echoing the request, so the
                // result shows what the device holds.
                return new HardwareSettings(_device.MeasurementDurationInS);
            }
            catch (Exception ex)
            {
                _loggingService.LogError(ex, LogUtils.HardwareAdapterProperties);
                // Any failure in the try block, including a failed read of the property, is
                // reported as UnableToSetIntegrationTime.
                throw new HalAdapterException(ErrorIdentifier.UnableToSetIntegrationTime, ex);
            }
        }
    }
}
