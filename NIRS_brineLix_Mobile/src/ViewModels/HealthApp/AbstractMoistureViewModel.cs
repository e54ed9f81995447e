/*
 * Keeps MoistureValue in step with bundle events for the current use case. When bundles finish
 * loading, or a new bundle is created for that use case, it reads the "moisture" scoring result
 * and publishes it. Handlers are attached in the constructor and stay attached until Terminate
 * detaches them.
 */
using System.Linq;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.Bundle;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels.HealthApp
{
    public abstract class AbstractMoistureViewModel : ViewModelBase
    {
        protected readonly IBundleHelper _bundleHelper;
        protected readonly IUseCaseManager _useCaseManager;

        protected int _moistureValue;

        protected AbstractMoistureViewModel(IBundleHelper bundleHelper, INavigationService navigationService, IThreadService threadService, IUseCaseManager useCaseManager) : base(navigationService, threadService)
        {
            _bundleHelper = bundleHelper;
            _useCaseManager = useCaseManager;

            _bundleHelper.BundlesLoadingFinished += BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished += BundleHelper_BundleCreationFinished;
        }

        public int MoistureValue
        {
            get => _moistureValue;
            set => SetProperty(ref _moistureValue, value);
        }

        private void BundleHelper_BundleCreationFinished(object sender, BundleEventArgs e)
        {
            // Bundles created while no use case is current, or created for a different use case,
            // are ignored.
            if (_useCaseManager.CurrentUseCase.Value is not null && e.Bundle.BelongsToUseCase(_useCaseManager.CurrentUseCase.Value))
            {
                MoistureValue = GetLipidsValue(e.Bundle);
            }
        }

        private void BundleHelper_BundlesLoadingFinished(object sender, BundlesEventArgs e)
        {
            // Only the first bundle of a matching collection is read. An empty collection leaves
            // MoistureValue unchanged.
            if (e.Bundles.UseCase.IdentityEquals(_useCaseManager.CurrentUseCase.Value) && e.Bundles.Count > 0)
            {
                MoistureValue = GetLipidsValue(e.Bundles[0]);
            }
        }

        public override void Terminate()
        {
            _bundleHelper.BundlesLoadingFinished -= BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished -= BundleHelper_BundleCreationFinished;
        }

        /// <summary>
        /// Parses the Value of the first scoring result named "moisture". If no such result exists,
        /// or its text is not an integer, the method returns 0. For example, "42" gives 42, while
        /// "4.2" or a missing entry gives 0.
        /// </summary>
        protected static int GetLipidsValue(NirsBundle bundle)
        {
           return int.TryParse(
                bundle.NirsScoring.ScoringResultList.FirstOrDefault(o => o.Name == "moisture")?.Value,
                out int moistureOutput) ? moistureOutput : 0;
        }
    }
}
