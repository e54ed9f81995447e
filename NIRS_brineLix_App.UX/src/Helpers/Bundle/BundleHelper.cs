/*
 * Loads, creates and deletes measurement bundles for a use case and caches the loaded set in
 * CurrentBundles. The bundle factory picks the repository or evaluation service for each use case.
 * A new bundle is built from the metadata manager's current metadata set and stamped with the app
 * registrator's AppIdentity, so registration should be loaded before CreateBundle runs. Each
 * public operation catches its own exceptions, logs them with a dialog and raises its finished
 * event with a success flag instead of rethrowing. ClearCache drops both the cached collection and
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.Bundle;
using NIRS_brineLix_App.UX.Factories.Bundle;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Models.Bundle;
using NIRS_brineLix_App.UX.Models.Metadata;
using NIRS_brineLix_App.UX.Models.Measurement;

namespace NIRS_brineLix_App.UX.Helpers.Bundle
{
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
    public class BundleHelper : Cache, IBundleHelper
    {
        private readonly IAppRegistrator _appRegistrator;
        private readonly IBundleFactory _bundleFactory;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IMainThread _mainThread;
        private readonly IMetadataManager _metadataManager;

        public BundleHelper(IAppRegistrator appRegistrator,
                            IBundleFactory bundleFactory,
                            IExceptionHelper exceptionHelper,
                            IMainThread mainThread,
                            IMetadataManager metadataManager,
                            IUserManager userManager) : base(userManager)
        {
            _appRegistrator = appRegistrator;
            _bundleFactory = bundleFactory;
            _exceptionHelper = exceptionHelper;
            _metadataManager = metadataManager;
            _mainThread = mainThread;
        }


        /// <summary>
        /// A failed load still hands out an empty collection, while failed creations and deletions
        /// carry no bundle.
        /// </summary>
        public event EventHandler<BundlesEventArgs> BundlesLoadingFinished;

        public event EventHandler<BundleEventArgs> BundleCreationFinished;

        public event EventHandler<BundleEventArgs> BundleDeletionFinished;


        public BundleCollection CurrentBundles { get; set; }

        public NirsBundle SelectedBundle { get; set; }


        public async Task LoadBundles(UseCase useCase)
        {
            try
            {
                IncompleteList<NirsBundle> bundles = await GetBundles(useCase);
                // The whole collection is replaced, so an older CurrentBundles instance held
                // elsewhere no longer receives later additions or removals.
                CurrentBundles = new BundleCollection(useCase, bundles);

                BundlesLoadingFinished?.Invoke(this, new BundlesEventArgs(true, CurrentBundles));
            }
            catch (System.Exception ex)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(LoadBundles));

                // On failure CurrentBundles becomes an empty collection for the use case rather
                // than null, so later Add and Remove calls still reach a collection.
                CurrentBundles = new BundleCollection(useCase);
                BundlesLoadingFinished?.Invoke(this, new BundlesEventArgs(false, CurrentBundles));
            }
        }
        
        public async Task CreateBundle(MultiMeasurementProcess multiMeasurementProcess)
        {
            try
            {
                NirsBundle requestBundle = await CreateNirsBundle(multiMeasurementProcess);
                NirsBundle responseBundle = await SendBundleToBackend(multiMeasurementProcess.UseCase, requestBundle);
                // The change runs through the main thread dispatcher. The null-conditional skips
                // it when nothing was loaded or the cache was cleared. The evaluated response
                // bundle is added, not the request bundle.
                await _mainThread.InvokeOnMainThreadAsync(() => CurrentBundles?.Add(responseBundle));

                BundleCreationFinished?.Invoke(this, new BundleEventArgs(true, responseBundle));
            }
            catch (System.Exception ex)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(CreateBundle));

                BundleCreationFinished?.Invoke(this, new BundleEventArgs(false));
            }
        }

        /// <summary>
        /// Each bundle is deleted on its own: a failure is reported and the loop moves to the next
        /// bundle. So one call with three bundles raises BundleDeletionFinished three times,
        /// possibly with mixed flags. An empty array raises nothing.
        /// </summary>
        public async Task DeleteBundles(UseCase useCase, params NirsBundle[] bundlesToDelete)
        {
            IBundleRepository bundleRepository = _bundleFactory.GetBundleRepository(useCase);

            foreach (NirsBundle bundleToDelete in bundlesToDelete)
            {
                try
                {
                    await bundleRepository.DeleteBundle(bundleToDelete);
                    // Removal from the cache happens only after the repository delete returned
                    // without throwing.
                    await _mainThread.InvokeOnMainThreadAsync(() => CurrentBundles?.Remove(bundleToDelete));

                    BundleDeletionFinished?.Invoke(this, new BundleEventArgs(true, bundleToDelete));
                }
                catch (System.Exception ex)
                {
                    await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(DeleteBundles));

                    BundleDeletionFinished?.Invoke(this, new BundleEventArgs(false));
                }
            }
        }


        public override void ClearCache()
        {
            CurrentBundles = null;
            SelectedBundle = null;
        }


        private async Task<NirsBundle> CreateNirsBundle(MultiMeasurementProcess process)
        {
            MetadataSet metadataSet = await _metadataManager.BuildMetadataSet();

            // The result is tied to the campaign from this metadata set and to the current app
            // identity.
            MultiMeasurementResult multiMeasurementResult = process.ToMultiMeasurementResult(metadataSet.Campaign, _appRegistrator.AppIdentity);

            // The request carries no processed spectra and no scoring yet, only the sample, the
            // measurement result and the metadata.
            return new NirsBundle(metadataSet.Sample, multiMeasurementResult, (List<ProcessedSpectrum>)null, (Scoring)null, metadataSet.Metadata);
        }

        private async Task<NirsBundle> SendBundleToBackend(UseCase useCase, NirsBundle bundle)
        {
            // The bundle returned by the use case's service is what CreateBundle caches and
            // reports, not the one passed in.
            return await _bundleFactory.GetBundleService(useCase).EvaluateBundle(bundle);
        }


        private async Task<IncompleteList<NirsBundle>> GetBundles(UseCase useCase)
        {
            // Bundles are filtered by the campaign and sample selected at this moment. A later
            // selection change needs another LoadBundles call to take effect.
            Campaign campaign = _metadataManager.CurrentCampaign.Value;
            Sample sample = _metadataManager.CurrentSample.Value;

            return await _bundleFactory.GetBundleRepository(useCase).GetBundles(useCase, campaign, sample);
        }
    }
}
