/*
 * Evaluates measurement bundles and, for carpet use cases while the offline checker reports that
 * offline handling applies, computes spectra and scores them on the device instead of using the
 * base evaluation. The locally scored bundle is wrapped in a SyncBundle, stored in the local
 * repository, and then sent to the remote bundle service. On success, the backend ids are copied
 * onto the local bundle and its local entry is removed. On failure, the measurement is marked
 * offline and included in sync.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.UX.Helpers.Scorer;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Services.Bundle
{
	public class BundleServiceWithLocalCarpetsScoring : BundleService
	{
		private readonly IScorerProvider _scorerProvider;

		public BundleServiceWithLocalCarpetsScoring(
			IBundleService bundleService,
			IDataEvaluationService dataEvaluationService,
			ILocalBundleRepository localBundleRepository,
			IOfflineProcessingChecker offlineProcessingChecker,
			IScorerProvider scorerProvider
		)
			: base(bundleService, dataEvaluationService, localBundleRepository, offlineProcessingChecker)
		{
			Preconditions.ThrowIfNull(scorerProvider, nameof(scorerProvider));

			_scorerProvider = scorerProvider;
		}

		protected override async Task<NirsBundle> EvaluateBundleProtected(NirsBundle bundle)
		{
			// Scorings are only calculated for carpets
			// When there is no internet connection, the results are computed locally on device and temporarily stored
			// The results are transferred to the backend, once a connection is established
			if (UseCase.IsCarpetsIdentity(bundle.NirsMeasurement.UseCaseIdentity) && _offlineProcessingChecker.HandleOffline())
			{
				// The scorer is looked up by use case identity; a null result means there is no
				// local scorer, so the code falls through to the base evaluation.
				var scorer = await _scorerProvider.Get(bundle.NirsMeasurement.UseCaseIdentity);
				if (scorer != null)
				{
					return await ScoreBundleLocally(bundle, scorer);
				}
			}
			// Reached for non-carpet use cases, when offline handling does not apply, or when no
			// scorer was found.
			return await base.EvaluateBundleProtected(bundle);
		}

		private async Task<NirsBundle> ScoreBundleLocally(NirsBundle bundle, IScorer scorer)
		{
			var spectra = await _dataEvaluationService.ComputeSpectra(bundle.NirsMeasurement);
			var scoringResults = await scorer.Score(spectra);
			// The bundle gets the computed spectra and a local scoring, then is wrapped in a
			// SyncBundle with the flag set to true.
			var syncBundle = new SyncBundle(bundle.With(spectra, Scoring.CreateLocal(bundle.NirsMeasurement.UseCaseIdentity, scoringResults)), true);

			// Storing comes before the transfer, so the local copy exists even if the backend call
			// fails.
			_localBundleRepository.Store(syncBundle);

			TransferBundleToBackend(syncBundle);

			return syncBundle;
		}

		private async Task TransferBundleToBackend(SyncBundle bundle)
		{
			// Measurements linked to an offline calibration are marked offline and included in
			// sync before the backend attempt is made.
			if(bundle.Bundle.NirsMeasurement.IsLinkedToOfflineCalibration)
			{
				SetMeasurementToOffline(bundle);
			}

			try
			{
				var storedBundle = await _bundleService.EvaluateBundle(bundle);
				// Copies the ids assigned by the backend onto the local scoring and measurement;
				// the local entry is removed only after both ids are set.
				bundle.Bundle.NirsScoring.SetBackendId(storedBundle.NirsScoring.Id);
				bundle.Bundle.NirsMeasurement.SetBackendId(storedBundle.NirsMeasurement.Id);
				_localBundleRepository.RemoveEntry(bundle);
			}
			catch
			{
				// Any exception from the backend call leaves the bundle stored locally, marked
				// offline and included in sync.
				SetMeasurementToOffline(bundle);
			}
		}

		private void SetMeasurementToOffline(SyncBundle bundle)
		{
			bundle.Bundle.NirsMeasurement.SetToOffline();

			_localBundleRepository.IncludeInSync(bundle);
		}
	}
}
