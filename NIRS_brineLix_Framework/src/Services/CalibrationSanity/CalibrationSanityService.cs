/*
 * Runs a calibration check on blob-bound calibration data and stores the result on that same
 * object. The work runs on the thread pool through Task.Run. A context is built from the data, a
 * metric from the context, and CalibrationCheck judges the metric. Failed checks are logged
 * through the injected log service with the device id and reason.
 */
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Services.Logging;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.CalibrationSanity
{
    public class CalibrationSanityService : ICalibrationSanityService
    {
        private readonly ILogService _logService;

        public CalibrationSanityService(ILogService logService)
        {
            _logService = logService ?? throw new ArgumentNullException(nameof(logService));
        }

        public async Task CheckAndAddValidityToCalibrationData(string deviceId, CalibrationDataForBlob calibrationDataForBlob)
        {
            await Task.Run(() =>
            {
                var calibrationCheck = new CalibrationCheck();
                var calibrationContext = new CalibrationContext().Create(calibrationDataForBlob);

                // When the context reports that the data cannot be validated, Validity is left as
                // it was rather than set to a failed result.
                if (!calibrationContext.CalibrationDataCanBeValidated)
                {
                    return;
                }

                var calibrationMetric = new CalibrationMetric().Create(calibrationContext);

                var validity = calibrationCheck.Validate(calibrationMetric);
                calibrationDataForBlob.Validity = validity;
                if (!validity.Ok)
                {
                    _logService.TrackActionFailure("CalibrationCheck", deviceId, validity.Reason);
                }
            });
        }
    }
}
