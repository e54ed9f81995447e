/*
 * Decides whether a failed remote call may be handled offline, and guards the order of offline
 * measurements. It tracks the current user's token, refreshed on each user change. It also tracks
 * the newest measurement creation time, first taken from the locally stored bundles and then
 * advanced by each timestamp check. The evaluation services call the Throw methods before falling
 * back to local processing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Offline;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.UX.Events.User;
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRS_brineLix_App.UX.Services.Offline
{
    public class OfflineProcessingChecker : IOfflineProcessingChecker
    {
        private UserToken _currentUserToken;

        private DateTimeOffset _latestMeasurementTimestamp;

        public OfflineProcessingChecker(ILocalBundleRepository localBundleRepository,
            IUserManager userManager)
        {
            Preconditions.ThrowIfNull(localBundleRepository, nameof(localBundleRepository));
            Preconditions.ThrowIfNull(userManager, nameof(userManager));

            _currentUserToken = userManager.CurrentUser?.Token;
            // Keeps the cached token current; a user change with no user sets it to null.
            userManager.CurrentUserChanged += (s, e) => _currentUserToken = e.User?.Token;

            List<SyncBundle> allUserBundles = localBundleRepository.Read();
            // With no stored bundles the field stays at DateTimeOffset.MinValue, so the first
            // check accepts any timestamp.
            if (allUserBundles.Any())
            {
                _latestMeasurementTimestamp = allUserBundles
                    .Max(bundle => bundle.Bundle.NirsMeasurement.CreationTimestamp);
            }
        }

        public bool HandleOffline()
        {
            return _currentUserToken?.IsInTimeRange() ?? false;
        }

        public bool HandleOffline(Exception ex)
        {
            return ex is ApiCircuitOpenException && (_currentUserToken?.IsInTimeRange() ?? false);
        }

        public void ThrowIfNotHandleOffline()
        {
            _currentUserToken?.ThrowIfOutOfTimeRange();
        }

        public void ThrowIfNotHandleOffline(Exception ex)
        {
            if (!(ex is ApiCircuitOpenException))
            {
                // Rethrows the original exception with its original stack trace instead of
                // wrapping it.
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
            _currentUserToken?.ThrowIfOutOfTimeRange();
        }

        public void ThrowIfMeasurementTimestampInconsistent(NirsBundle bundle)
        {
            DateTimeOffset measurementTimestamp = bundle.NirsMeasurement.CreationTimestamp;
            // Example: if the newest seen is 10:00, a bundle created at 09:59 throws, while one
            // created at 10:05 passes and becomes the new newest.
            if (measurementTimestamp < _latestMeasurementTimestamp)
                throw new MeasurementTimestampInconsistentException();

            _latestMeasurementTimestamp = measurementTimestamp;
        }
    }
}
