/*
 * Bundle storage contracts. The remote repository lists bundles for a use case, campaign and
 * sample, and deletes them. The local repository stores sync bundles, marks them for sync and
 * queues remote deletions. A separate contract carries out one queued deletion.
 */
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.UseCase;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Bundle
{
    public interface IBundleRepository
    {
        Task<IncompleteList<NirsBundle>> GetBundles(Models.UseCase.UseCase useCase, Campaign campaign, Sample sample);

        Task DeleteBundle(NirsBundle bundle);
    }

    public interface ILocalBundleRepository
    {
        void IncludeInSync(SyncBundle bundle);
        void IncludeAllInSync();

        void Store(SyncBundle data);

        /// <summary>
        /// Rewrites the calibration data id on the bundle that matches the given offline
        /// identifier.
        /// </summary>
        void UpdateCalibrationDataId(int newCalibrationDataId, System.Guid offlineIdentifierToUpdate);

        List<SyncBundle> Read();

        List<SyncBundle> ReadByUseCaseAndCampaignAndSample(Models.UseCase.UseCase useCase, Campaign campaign, Sample sample);

        void RemoveEntry(SyncBundle data);

        void RemoveAll();

        void StoreRemoteBundleToDelete(RemoteBundleToDelete data);

        void RemoveRemoteBundleToDelete(RemoteBundleToDelete data);

        List<RemoteBundleToDelete> ReadRemoteBundlesToDelete();
    }

    public interface IRemoteBundleDeletion
    {
        Task DeleteBundle(RemoteBundleToDelete bundle);
    }
}
