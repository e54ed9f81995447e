/*
 * Uploads work that was stored locally while offline and reports each outcome through callbacks. A
 * pass starts when Start has been called, the API reports Available and no pass is already
 * running. The pass then sends stored calibration data, stored bundles, pending remote deletions
 * and stored feedback, in that order. Each item is removed locally only after its remote call
 * succeeds; a failure is reported and the loop moves on, so failed items wait for the next pass.
 * Stop clears the started flag, cancels the running pass and waits until that pass ends at an item
 * boundary.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.Calibration;
using NIRS_brineLix_App.Repositories.Feedback;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.Feedback;
using NIRS_brineLix_App.Services.LiteDb;
using NIRS_brineLix_App.UX.Factories.Bundle;
using NIRS_brineLix_App.Factories.LiteDb;

namespace NIRS_brineLix_App.UX.Services.Sync
{
    public class SyncService : ISyncService
    {
        private readonly IApiAvailability _apiAvailability;
        private readonly ILiteDbService _liteDbService;

        private readonly ILocalBundleRepository _localBundleRepository;
        private readonly ILocalCalibrationRepository _localCalibrationRepository;
        private readonly ILocalFeedbackRepository _localFeedbackRepository;

        private readonly IRemoteBundleDeletion _remoteBundleDeletion;
        private readonly IRemoteBundleServiceFactory _remoteBundleServiceFactory;
        private readonly IRemoteCalibrationService _remoteCalibrationService;
        private readonly IRemoteFeedbackService _remoteFeedbackService;

        /// <summary>
        /// Callbacks set by Subscribe; any that are left null are skipped.
        /// </summary>
        private Func<CalibrationData, CalibrationData, Task> _calibrationDataSyncedCallback;
        private Func<NirsBundle, Task> _bundleSyncedCallback;
        private Func<int, Task> _bundleDeletedCallback;
        private Action<Exception, string> _syncFailedCallback;

        /// <summary>
        /// Volatile because Stop reads these flags outside either lock while a pass may change them
        /// on another thread.
        /// </summary>
        private volatile bool _isStarted;
        private volatile bool _isSyncRunning;

        private CancellationTokenSource _cts;
        /// <summary>
        /// Created by Stop and completed by EndPass, which lets Stop await the end of the cancelled
        /// pass.
        /// </summary>
        private TaskCompletionSource<object> _tcs;

        /// <summary>
        /// _lockSync serialises pass starts; _lockSyncStop keeps ending a pass and Stop's cancel
        /// step from interleaving.
        /// </summary>
        private readonly object _lockSync = new object();
        private readonly object _lockSyncStop = new object();

        public SyncService(
            IApiAvailability apiAvailability,
            ILiteDbServiceFactory liteDbServiceFactory,
            ILocalBundleRepository localBundleRepository,
            ILocalCalibrationRepository localCalibrationRepository,
            ILocalFeedbackRepository localFeedbackRepository,
            IRemoteBundleDeletion remoteBundleDeletion,
            IRemoteBundleServiceFactory remoteBundleServiceFactory,
            IRemoteCalibrationService remoteCalibrationService,
            IRemoteFeedbackService remoteFeedbackService)
        {
            _apiAvailability = apiAvailability;
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();

            _localBundleRepository = localBundleRepository;
            _localCalibrationRepository = localCalibrationRepository;
            _localFeedbackRepository = localFeedbackRepository;

            _remoteBundleDeletion = remoteBundleDeletion;
            _remoteBundleServiceFactory = remoteBundleServiceFactory;
            _remoteCalibrationService = remoteCalibrationService;
            _remoteFeedbackService = remoteFeedbackService;

            // Every availability change may start a pass, so stored work resumes when the API
            // becomes available again.
            _apiAvailability.ApiAvailability.Subscribe(
                a => ConditionallyStartSync(a)
            );
        }

        public bool IsStarted
        {
            get { return _isStarted; }
            private set { _isStarted = value; }
        }

        public bool IsSyncRunning
        {
            get { return _isSyncRunning; }
            private set { _isSyncRunning = value; }
        }

        /// <summary>
        /// Replaces all four callbacks at once; calling it again drops the earlier ones.
        /// </summary>
        public void Subscribe(Func<CalibrationData, CalibrationData, Task> calibrationDataSyncedCallback,
            Func<NirsBundle, Task> bundleSyncedCallback, Func<int, Task> bundleDeletedCallback,
            Action<Exception, string> syncFailedCallback)
        {
            _calibrationDataSyncedCallback = calibrationDataSyncedCallback;
            _bundleSyncedCallback = bundleSyncedCallback;
            _bundleDeletedCallback = bundleDeletedCallback;
            _syncFailedCallback = syncFailedCallback;
        }

        public void Start()
        {
            IsStarted = true;
            // Uses the current availability, so a pass can start without waiting for the next
            // change.
            ConditionallyStartSync(_apiAvailability.ApiAvailability.Value);
        }

        private void ConditionallyStartSync(ApiAvailability apiAvailability)
        {
            lock (_lockSync)
            {
                // All three conditions are tested under the lock and IsSyncRunning is set inside
                // it, so two triggers arriving together start only one pass.
                if (IsStarted && apiAvailability == ApiAvailability.Available && !IsSyncRunning)
                {
                    IsSyncRunning = true;
                    // Each pass gets a fresh token source because a cancelled source stays
                    // cancelled; the previous one is disposed first.
                    _cts?.Dispose();
                    _cts = new CancellationTokenSource();
                    // Not awaited: the pass carries on by itself, and the lock is released once
                    // the pass first yields.
                    Sync(_cts.Token);
                }
            }
        }

        private async Task Sync(CancellationToken cancellationToken)
        {
            try
            {
                // Calibration data goes first because syncing it rewrites the calibration id on
                // stored bundles before those bundles are uploaded.
                await SyncCalibrationData(cancellationToken);
                await SyncBundles(cancellationToken);
                await DeleteRemoteBundles(cancellationToken);
                await SyncFeedback(cancellationToken);

                EndPass(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // A cancelled pass ends without calling the failure callback.
                EndPass(cancellationToken);
            }
            catch (Exception ex)
            {
                // Failures outside the per-item handlers, such as a repository read throwing, end
                // the pass and are reported once.
                EndPass(cancellationToken);
                _syncFailedCallback?.Invoke(ex, "Sync");
            }
        }

        private void EndPass(CancellationToken cancellationToken)
        {
            lock (_lockSyncStop)
            {
                // Cancellation comes only from Stop, which creates _tcs before cancelling, so a
                // cancelled pass always finds it here and releases Stop's wait.
                if (cancellationToken.IsCancellationRequested)
                    _tcs.TrySetResult(new object());
                IsSyncRunning = false;
            }
        }

        private async Task SyncCalibrationData(CancellationToken cancellationToken)
        {
            List<CalibrationData> calibrationDataRequests = _localCalibrationRepository.Read();
            foreach (CalibrationData calibrationDataRequest in calibrationDataRequests)
            {
                try
                {
                    CalibrationData newValidatedData =
                        await _remoteCalibrationService.EvaluateCalibrationData(calibrationDataRequest);

                    // Data created offline carries an offline identifier; bundles that reference
                    // it are switched to the id returned by the remote service.
                    if (calibrationDataRequest.OfflineIdentifier.HasValue)
                    {
                        _localBundleRepository.UpdateCalibrationDataId(
                            newValidatedData.Id,
                            calibrationDataRequest.OfflineIdentifier.Value
                        );
                    }

                    _localCalibrationRepository.RemoveEntry(calibrationDataRequest);

                    // The callback receives both the stored request and the remote result.
                    await (_calibrationDataSyncedCallback?.Invoke(calibrationDataRequest, newValidatedData) ?? Task.CompletedTask);
                }
                catch (Exception ex)
                {
                    _syncFailedCallback?.Invoke(ex, "Sync");
                }

                // Cancellation is checked between items, so Stop waits for the current remote call
                // to finish.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        private async Task SyncBundles(CancellationToken cancellationToken)
        {
            List<SyncBundle> bundles = _localBundleRepository.Read();
            foreach (SyncBundle bundle in bundles)
            {
                // Excluded bundles are neither sent nor removed, so they stay in the local
                // repository.
                if (!bundle.ExcludeFromSync)
                {
                    try
                    {
                        // The remote service is chosen by the measurement's use case identity.
                        NirsBundle newProcessedBundle =
                            await _remoteBundleServiceFactory.GetBundleService(
                                    bundle.Bundle.NirsMeasurement.UseCaseIdentity
                                )
                                .EvaluateBundle(bundle);

                        _localBundleRepository.RemoveEntry(bundle);

                        await (_bundleSyncedCallback?.Invoke(newProcessedBundle) ?? Task.CompletedTask);
                    }
                    catch (Exception ex)
                    {
                        _syncFailedCallback?.Invoke(ex, "Sync");
                    }

                    // Checked only after bundles that were sent; excluded bundles are passed over
                    // without a check.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
        }

        private async Task DeleteRemoteBundles(CancellationToken cancellationToken)
        {
            List<RemoteBundleToDelete> remoteBundlesToDelete =
                _localBundleRepository.ReadRemoteBundlesToDelete();
            foreach (RemoteBundleToDelete remoteBundleToDelete in remoteBundlesToDelete)
            {
                try
                {
                    await _remoteBundleDeletion.DeleteBundle(remoteBundleToDelete);

                    _localBundleRepository.RemoveRemoteBundleToDelete(remoteBundleToDelete);

                    await (_bundleDeletedCallback?.Invoke(remoteBundleToDelete.MeasurementId) ?? Task.CompletedTask);
                }
                catch (Exception ex)
                {
                    _syncFailedCallback?.Invoke(ex, "Sync");
                }
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        private async Task SyncFeedback(CancellationToken cancellationToken)
        {
            List<NIRS_brineLix_App.Models.Feedback.Feedback> feedbacks = _localFeedbackRepository.Read();
            foreach (NIRS_brineLix_App.Models.Feedback.Feedback feedback in feedbacks)
            {
                try
                {
                    // The send result is ignored; only an exception keeps the feedback stored.
                    await _remoteFeedbackService.SendFeedback(feedback);

                    _localFeedbackRepository.RemoveEntry(feedback);
                }
                catch (Exception ex)
                {
                    _syncFailedCallback?.Invoke(ex, "Sync");
                }

                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        public async Task Stop()
        {
            IsStarted = false;
            // If no pass is running there is nothing to wait for, and once IsStarted is false,
            // later triggers start no new pass.
            if (IsSyncRunning)
            {
                lock (_lockSyncStop)
                {
                    // The pass may have ended between the first check and taking the lock. Without
                    // this recheck, _tcs would never be completed and the await would hang.
                    if (!IsSyncRunning)
                        return;
                    // _tcs is created before cancelling so that EndPass, which takes the same
                    // lock, finds it.
                    _tcs = new TaskCompletionSource<object>();
                    _cts?.Cancel();
                }
                await _tcs.Task;
            }
        }

        public bool HasSyncData()
        {
            // Reads every repository and returns true if any of the four lists has an entry.
            return _localBundleRepository.Read().Count > 0 || _localBundleRepository.ReadRemoteBundlesToDelete().Count > 0 || _localCalibrationRepository.Read().Count > 0 || _localFeedbackRepository.Read().Count > 0;
        }

        public Task RemoveAllSyncData()
        {
            // Runs synchronously; the returned task is already completed.
            _localBundleRepository.RemoveAll();
            _localCalibrationRepository.RemoveAll();
            _localFeedbackRepository.RemoveAll();
            return Task.CompletedTask;
        }
    }
}
