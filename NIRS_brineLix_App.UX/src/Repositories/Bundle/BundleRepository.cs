/*
 * Puts a local bundle store in front of another IBundleRepository. Listing merges local and remote
 * bundles, newest measurement first. If the remote call fails and the offline checker does not
 * throw, listing returns only the local bundles. Deleting removes offline-flagged bundles from the
 * local store, and when the remote delete fails and the checker allows it, the bundle is stored
 * locally as a remote bundle to delete.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Repositories.Bundle
{
    public class BundleRepository : IBundleRepository
    {
        /// <summary>
        /// Remote source. This class implements the same interface, so it wraps another
        /// IBundleRepository.
        /// </summary>
        private readonly IBundleRepository _bundleRepository;
        private readonly ILocalBundleRepository _localBundleRepository;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;

        public BundleRepository(IBundleRepository bundleRepository,
            ILocalBundleRepository localBundleRepository,
            IOfflineProcessingChecker offlineProcessingChecker)
        {
            Preconditions.ThrowIfNull(bundleRepository, nameof(bundleRepository));
            Preconditions.ThrowIfNull(localBundleRepository, nameof(localBundleRepository));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));

            _bundleRepository = bundleRepository;
            _localBundleRepository = localBundleRepository;
            _offlineProcessingChecker = offlineProcessingChecker;
        }

        public async Task<IncompleteList<NirsBundle>> GetBundles(UseCase useCase, Campaign campaign, Sample sample)
        {
            try
            {
                var remoteBundles = await _bundleRepository.GetBundles(useCase, campaign, sample);
                var localBundles = _localBundleRepository.ReadByUseCaseAndCampaignAndSample(useCase, campaign, sample);

                var localNirsBundles = localBundles.Select(bundle => (NirsBundle)bundle);
                // Nulls sort lowest, so bundles with no measurement or timestamp come last.
                // Example: local at 10:00, remote at 11:00 and one with no timestamp give 11:00,
                // 10:00, then the one with no timestamp.
                var bundles = localNirsBundles.Concat(remoteBundles)
                    .OrderByDescending(bundle => bundle.NirsMeasurement?.Timestamp)
                    .ToList();
                var totalBundleCount = remoteBundles.Count + localBundles.Count;

                return new IncompleteList<NirsBundle>(bundles, totalBundleCount);
            }
            catch (Exception ex)
            {
                // The checker decides whether to throw. If it returns, the local store is read
                // again and its bundles are returned in stored order, with the total equal to
                // their count.
                _offlineProcessingChecker.ThrowIfNotHandleOffline(ex);

                var localNirsBundles = _localBundleRepository.ReadByUseCaseAndCampaignAndSample(useCase, campaign, sample)
                    .Select(bundle => (NirsBundle)bundle)
                    .ToList();
                return new IncompleteList<NirsBundle>(localNirsBundles, localNirsBundles.Count);
            }
        }

        public async Task DeleteBundle(NirsBundle bundle)
        {
            try
            {
                // Bundles whose measurement is flagged offline are removed from the local store
                // only, and the remote delete is skipped. A null bundle or measurement throws here
                // and goes to the catch like any other failure.
                if (bundle.NirsMeasurement.IsOfflineMeasurement)
                {
                    _localBundleRepository.RemoveEntry((SyncBundle)bundle);
                    return;
                }

                await _bundleRepository.DeleteBundle(bundle);
            }
            catch (Exception e)
            {
                _offlineProcessingChecker.ThrowIfNotHandleOffline(e);
                // This is reached by any exception in the try, including one from the local
                // removal above. If the checker returns, the method completes without error.
                _localBundleRepository.StoreRemoteBundleToDelete(RemoteBundleToDelete.CreateFor(bundle));
            }
        }
    }
}
