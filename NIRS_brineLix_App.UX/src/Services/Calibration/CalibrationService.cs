/*
 * Evaluates calibration data through the remote calibration service. When that call fails in a way
 * the offline checker accepts, it validates the data locally instead and keeps it in the local
 * calibration repository. SyncService later resends those stored entries and uses their offline
 * identifier to repoint local bundles at the id the remote service returns.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Repositories.Calibration;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Services.Calibration
{
    public class CalibrationService : ICalibrationService
    {
        private readonly IDataEvaluationService _dataEvaluationService;
        private readonly ILocalCalibrationRepository _localCalibrationRepository;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;
        private readonly IRemoteCalibrationService _remoteCalibrationService;

        public CalibrationService(
            IDataEvaluationService dataEvaluationService,
            ILocalCalibrationRepository localCalibrationRepository,
            IOfflineProcessingChecker offlineProcessingChecker,
            IRemoteCalibrationService remoteCalibrationService)
        {
            Preconditions.ThrowIfNull(dataEvaluationService, nameof(dataEvaluationService));
            Preconditions.ThrowIfNull(localCalibrationRepository, nameof(localCalibrationRepository));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));
            Preconditions.ThrowIfNull(remoteCalibrationService, nameof(remoteCalibrationService));

            _dataEvaluationService = dataEvaluationService;
            _localCalibrationRepository = localCalibrationRepository;
            _offlineProcessingChecker = offlineProcessingChecker;
            _remoteCalibrationService = remoteCalibrationService;
        }

        public async Task<CalibrationData> EvaluateCalibrationData(CalibrationData calibrationData)
        {
            try
            {
                return await _remoteCalibrationService.EvaluateCalibrationData(calibrationData);
            }
            catch (Exception ex)
            {
                // Rethrows ex unless it is the circuit-open exception, and throws if the current
                // user token is outside its time range.
                _offlineProcessingChecker.ThrowIfNotHandleOffline(ex);

                calibrationData.SetToOffline();
                
                // If validation throws, nothing is stored, because Store runs only after it.
                await calibrationData.Validate(_dataEvaluationService);

                _localCalibrationRepository.Store(calibrationData);

                // The caller gets back the same instance it passed in, now marked offline and
                // validated.
                return calibrationData;
            }
        }
    }
}
