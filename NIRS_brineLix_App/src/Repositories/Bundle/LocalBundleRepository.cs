using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Services.LiteDb;

namespace NIRS_brineLix_App.Repositories.Bundle
{
    /// <summary>
    /// Keeps bundles that wait for upload, and remote deletions queued while offline, in the
    /// user-session LiteDB database.
    /// </summary>
    public class LocalBundleRepository : ILocalBundleRepository
    {
        private const string bundleCollectionName = "SyncBundle";
        private const string remoteBundleToDeleteCollectionName = "RemoteBundleToDelete";

        private readonly ILiteDbService _liteDbService;

        public LocalBundleRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public void IncludeInSync(SyncBundle bundle)
        {
            Preconditions.ThrowIfNull(bundle, nameof(bundle));
            bundle.IncludeInSync();
            _liteDbService.Update(bundle, bundleCollectionName);
        }

        public void IncludeAllInSync()
        {
            foreach (var bundle in Read().Where(bundle => bundle.ExcludeFromSync))
            {
                IncludeInSync(bundle);
            }
        }

        public void Store(SyncBundle data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            _liteDbService.Store(data, bundleCollectionName);
        }

        public void UpdateCalibrationDataId(int newCalibrationDataId, Guid offlineIdentifierToUpdate)
        {
            var linkedBundles = Read().Where(bundle =>
                bundle.Bundle.NirsMeasurement?.OfflineCalibrationIdentifier == offlineIdentifierToUpdate);
            foreach (var bundle in linkedBundles)
            {
                bundle.Bundle.NirsMeasurement.LinkToOnlineCalibration(newCalibrationDataId);
                _liteDbService.Update(bundle, bundleCollectionName);
            }
        }

        public List<SyncBundle> Read()
        {
            return _liteDbService.Read<SyncBundle>(bundleCollectionName);
        }

        /// <summary>
        /// Same filters as the remote listing: a null campaign or sample does not narrow the result.
        /// </summary>
        public List<SyncBundle> ReadByUseCaseAndCampaignAndSample(Models.UseCase.UseCase useCase, Campaign campaign, Sample sample)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));

            return Read().Where(bundle =>
                    bundle.Bundle.BelongsToUseCase(useCase)
                    && (campaign == null || bundle.Bundle.NirsMeasurement?.CampaignName == campaign.Name)
                    && (sample == null || bundle.Bundle.NirsSample?.Identifier == sample.Identifier))
                .ToList();
        }

        public void RemoveEntry(SyncBundle data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            _liteDbService.RemoveSingleEntry(data, bundleCollectionName);
        }

        public void RemoveAll()
        {
            _liteDbService.RemoveAll(bundleCollectionName);
            _liteDbService.RemoveAll(remoteBundleToDeleteCollectionName);
        }

        public void StoreRemoteBundleToDelete(RemoteBundleToDelete data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            _liteDbService.Store(data, remoteBundleToDeleteCollectionName);
        }

        public void RemoveRemoteBundleToDelete(RemoteBundleToDelete data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            _liteDbService.RemoveSingleEntry(data, remoteBundleToDeleteCollectionName);
        }

        public List<RemoteBundleToDelete> ReadRemoteBundlesToDelete()
        {
            return _liteDbService.Read<RemoteBundleToDelete>(remoteBundleToDeleteCollectionName);
        }
    }
}
