/*
 * Loads, creates and deletes bundles for a use case, and reports each finished operation through
 * its own event, since the returned tasks carry no result. It keeps the current bundles and a
 * selected bundle as settable state, and through ICache it can drop its cached data.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.UX.Models.Bundle;
using NIRS_brineLix_App.UX.Models.Measurement;
using NIRS_brineLix_App.UX.Events.Bundle;

namespace NIRS_brineLix_App.UX.Helpers.Bundle
{
    public interface IBundleHelper : ICache
    {
        event EventHandler<BundlesEventArgs> BundlesLoadingFinished;

        event EventHandler<BundleEventArgs> BundleCreationFinished;

        event EventHandler<BundleEventArgs> BundleDeletionFinished;

        BundleCollection CurrentBundles { get; set; }

        NirsBundle SelectedBundle { get; set; }

        Task LoadBundles(NIRS_brineLix_App.Models.UseCase.UseCase useCase);

        Task CreateBundle(MultiMeasurementProcess multiMeasurementProcess);

        /// <summary>
        /// `params` lets callers pass one bundle, several bundles, or none.
        /// </summary>
        Task DeleteBundles(NIRS_brineLix_App.Models.UseCase.UseCase useCase, params NirsBundle[] bundlesToDelete);
    }
}
