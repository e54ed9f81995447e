/*
 * Picks one of two injected remote bundle services from a use-case identity string. Identities
 * that UseCase.IsDataCollectionIdentity accepts get the measurement service; every other identity
 * gets the scoring service.
 */
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Bundle;

namespace NIRS_brineLix_App.UX.Factories.Bundle
{
    public class RemoteBundleServiceFactory : IRemoteBundleServiceFactory
    {
        private readonly IBundleService _remoteMeasurementBundleService;
        private readonly IBundleService _remoteScoringBundleService;

        public RemoteBundleServiceFactory(
            IRemoteMeasurementBundleService remoteMeasurementBundleService,
            IRemoteScoringBundleService remoteScoringBundleService
        )
        {
            Preconditions.ThrowIfNull(remoteScoringBundleService, nameof(remoteMeasurementBundleService));
            Preconditions.ThrowIfNull(remoteScoringBundleService, nameof(remoteScoringBundleService));

            _remoteMeasurementBundleService = remoteMeasurementBundleService;
            _remoteScoringBundleService = remoteScoringBundleService;
        }

        /// <summary>
        /// Takes the raw identity string instead of a UseCase, so no object has to be built just to
        /// choose a service.
        /// </summary>
        public IBundleService GetBundleService(string useCaseIdentity)
            => UseCase.IsDataCollectionIdentity(useCaseIdentity) ? _remoteMeasurementBundleService : _remoteScoringBundleService;
    }
}
