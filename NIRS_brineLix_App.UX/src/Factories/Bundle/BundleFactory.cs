/*
 * Builds two bundle repositories and two bundle services once, at construction. One pair is backed
 * by the remote measurement endpoints and the other by the remote scoring endpoints. Both pairs
 * share the same local repository, offline checker, data evaluation service and scorer provider,
 * so local data is common to both. The getters hand out these cached instances, so every caller
 * asking for the same kind of use case gets the same object.
 */
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.UX.Helpers.Scorer;
using NIRS_brineLix_App.UX.Repositories.Bundle;
using NIRS_brineLix_App.UX.Services.Bundle;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Factories.Bundle
{
    public class BundleFactory : IBundleFactory
    {
        private readonly IBundleRepository _measurementRepository;
        private readonly IBundleService _measurementService;

        private readonly IBundleRepository _scoringRepository;
        private readonly IBundleService _scoringService;

        /// <summary>
        /// Every dependency must be non-null; Preconditions throws before any repository or service
        /// is built.
        /// </summary>
        public BundleFactory(
            IDataEvaluationService dataEvaluationService,
            ILocalBundleRepository localBundleRepository, 
            IOfflineProcessingChecker offlineProcessingChecker,
            IRemoteMeasurementBundleRepository remoteMeasurementBundleRepository,
            IRemoteMeasurementBundleService remoteMeasurementBundleService,
            IRemoteScoringBundleRepository remoteScoringBundleRepository,
            IRemoteScoringBundleService remoteScoringBundleService,
            IScorerProvider scorerProvider
        )
        {
            Preconditions.ThrowIfNull(dataEvaluationService, nameof(dataEvaluationService));
            Preconditions.ThrowIfNull(localBundleRepository, nameof(localBundleRepository));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));
            Preconditions.ThrowIfNull(remoteMeasurementBundleRepository, nameof(remoteMeasurementBundleRepository));
            Preconditions.ThrowIfNull(remoteScoringBundleRepository, nameof(remoteScoringBundleRepository));
            Preconditions.ThrowIfNull(remoteMeasurementBundleService, nameof(remoteMeasurementBundleService));
            Preconditions.ThrowIfNull(remoteScoringBundleService, nameof(remoteScoringBundleService));
            Preconditions.ThrowIfNull(scorerProvider, nameof(scorerProvider));

            // Both repositories wrap the same local repository and offline checker and differ only
            // in the remote repository they combine with it.
            _measurementRepository = new Repositories.Bundle.BundleRepository(
                remoteMeasurementBundleRepository,
                localBundleRepository,
                offlineProcessingChecker
            );
            _scoringRepository = new Repositories.Bundle.BundleRepository(
                remoteScoringBundleRepository,
                localBundleRepository,
                offlineProcessingChecker
            );

            // Both services are BundleServiceWithLocalCarpetsScoring instances that differ only in
            // the remote service they wrap.
            _measurementService = new BundleServiceWithLocalCarpetsScoring(
                remoteMeasurementBundleService,
                dataEvaluationService,
                localBundleRepository,
                offlineProcessingChecker,
                scorerProvider
            );
            _scoringService = new BundleServiceWithLocalCarpetsScoring(
                remoteScoringBundleService,
                dataEvaluationService,
                localBundleRepository,
                offlineProcessingChecker,
                scorerProvider
            );
        }

        /// <summary>
        /// A use case whose identity IsDataCollectionIdentity accepts gets the measurement
        /// repository; every other identity falls to the scoring repository. A null useCase throws
        /// NullReferenceException on the property access.
        /// </summary>
        public IBundleRepository GetBundleRepository(UseCase useCase)
            => UseCase.IsDataCollectionIdentity(useCase.UseCaseIdentity) ? _measurementRepository : _scoringRepository;

        /// <summary>
        /// Uses the same split as GetBundleRepository, so a repository and a service fetched for
        /// one use case always belong to the same remote pair.
        /// </summary>
        public IBundleService GetBundleService(UseCase useCase)
            => UseCase.IsDataCollectionIdentity(useCase.UseCaseIdentity) ? _measurementService : _scoringService;
    }
}
