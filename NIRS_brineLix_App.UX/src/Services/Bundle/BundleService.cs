/*
 * Evaluates NIRS bundles by delegating to an inner bundle service, with a fallback to local
 * evaluation when that is allowed. A bundle whose measurement is linked to an offline calibration
 * skips the inner service and goes straight to the local path. Any other bundle tries the inner
 * service first. It falls back only if that call throws and the offline checker lets the failure
 * pass. The local path marks the measurement offline, recomputes spectra and stores the result in
 * the local bundle repository, which SyncService later uploads.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Services.Bundle
{
    public class BundleService : IBundleService
    {
        /// <summary>
        /// Inner service that does the remote evaluation; this class wraps it with the offline
        /// fallback.
        /// </summary>
        protected readonly IBundleService _bundleService;
        protected readonly IDataEvaluationService _dataEvaluationService;
        protected readonly ILocalBundleRepository _localBundleRepository;
        protected readonly IOfflineProcessingChecker _offlineProcessingChecker;

        public BundleService(
            IBundleService bundleService,
            IDataEvaluationService dataEvaluationService,
            ILocalBundleRepository localBundleRepository,
            IOfflineProcessingChecker offlineProcessingChecker)
        {
            Preconditions.ThrowIfNull(bundleService, nameof(bundleService));
            Preconditions.ThrowIfNull(dataEvaluationService, nameof(dataEvaluationService));
            Preconditions.ThrowIfNull(localBundleRepository, nameof(localBundleRepository));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));
            
            _dataEvaluationService = dataEvaluationService;
            _localBundleRepository = localBundleRepository;
            _offlineProcessingChecker = offlineProcessingChecker;
            _bundleService = bundleService;
        }

        /// <summary>
        /// The null checks live here, so overrides of EvaluateBundleProtected can rely on a
        /// non-null bundle and measurement.
        /// </summary>
        public async Task<NirsBundle> EvaluateBundle(NirsBundle bundle)
        {
            Preconditions.ThrowIfNull(bundle, nameof(bundle));
            Preconditions.ThrowIfPropertyIsNull(bundle.NirsMeasurement, nameof(bundle.NirsMeasurement), nameof(bundle));

            return await EvaluateBundleProtected(bundle);
        }

        protected virtual async Task<NirsBundle> EvaluateBundleProtected(NirsBundle bundle)
        {
            if (bundle.NirsMeasurement.IsLinkedToOfflineCalibration)
            {
                // Throws if offline handling is refused or if this measurement is older than the
                // newest one seen, so no local result is produced.
                ThrowIfLocalProcessingNotAllowed(bundle);
                return await ProcessBundleLocally(bundle);
            }

            try
            {
                return await _bundleService.EvaluateBundle(bundle);
            }
            catch (Exception ex)
            {
                // Rethrows ex unless it is the circuit-open exception. The timestamp check also
                // records this measurement's timestamp as the newest.
                ThrowIfLocalProcessingNotAllowed(bundle, ex);
                return await ProcessBundleLocally(bundle);
            }
        }

        private void ThrowIfLocalProcessingNotAllowed(NirsBundle bundle)
        {
            _offlineProcessingChecker.ThrowIfNotHandleOffline();
            _offlineProcessingChecker.ThrowIfMeasurementTimestampInconsistent(bundle);
        }

        private void ThrowIfLocalProcessingNotAllowed(NirsBundle bundle, Exception ex)
        {
            _offlineProcessingChecker.ThrowIfNotHandleOffline(ex);
            _offlineProcessingChecker.ThrowIfMeasurementTimestampInconsistent(bundle);
        }

        protected virtual async Task<NirsBundle> ProcessBundleLocally(NirsBundle bundle)
        {
            bundle.NirsMeasurement.SetToOffline();

            var processedSpectra = await _dataEvaluationService
                .ComputeSpectra(bundle.NirsMeasurement);

            var processedBundle = bundle.With(processedSpectra);

            // SyncService reads these entries back, sends them to the remote service and removes
            // each one only after it succeeds.
            _localBundleRepository.Store((SyncBundle) processedBundle);

            return processedBundle;
        }
    }
}
