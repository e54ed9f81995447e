/*
 * Overrides local bundle processing so that measurements handled without the backend still get
 * spectra and, where possible, a scoring. The measurement is marked offline, and its spectra are
 * computed. A scorer is then looked up for the use case. If one exists, its results are attached
 * as a local scoring; otherwise the bundle keeps only the spectra. Both paths store the bundle,
 * cast to SyncBundle, in the local repository and return the enriched bundle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Services.Bundle;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_App.UX.Helpers.Scorer;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Services.Bundle
{
	public class BundleServiceWithLocalFallbackScoring : BundleService
	{
		private readonly IScorerProvider _scorerProvider;

		public BundleServiceWithLocalFallbackScoring(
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

		protected override async Task<NirsBundle> ProcessBundleLocally(NirsBundle bundle)
		{
			// Marked offline before any computation, so the offline state is set on both the
			// scored and the spectra-only paths.
			bundle.NirsMeasurement.SetToOffline();

			var spectra = await _dataEvaluationService.ComputeSpectra(bundle.NirsMeasurement);
			var scorer = await _scorerProvider.Get(bundle.NirsMeasurement.UseCaseIdentity);
			// A null scorer means there is no local scorer for this use case, so the bundle is
			// stored with spectra and no scoring.
			return scorer != null ? await ScoreAndStore(bundle, spectra, scorer) : AddSpectraAndStore(bundle, spectra);
		}

		private NirsBundle AddSpectraAndStore(NirsBundle bundle, List<ProcessedSpectrum> spectra)
		{
			var bundleWithSpectra = bundle.With(spectra);
			_localBundleRepository.Store((SyncBundle) bundleWithSpectra);

			return bundleWithSpectra;
		}

		private async Task<NirsBundle> ScoreAndStore(NirsBundle bundle, List<ProcessedSpectrum> spectra, IScorer scorer)
		{
			var scoringResults = await scorer.Score(spectra);
			// The scoring is created as local and tagged with the measurement's use case identity.
			var bundleWithSpectraAndScoring = bundle.With(spectra, Scoring.CreateLocal(bundle.NirsMeasurement.UseCaseIdentity, scoringResults));

			_localBundleRepository.Store((SyncBundle) bundleWithSpectraAndScoring);

			return bundleWithSpectraAndScoring;
		}
	}
}
