/*
 * Backs the hydration screen. It shows a value taken from the first current bundle of the bundle
 * helper and offers commands to start a new measurement or return to the health app home.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.HealthApp;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class HydrationViewModel : AbstractMoistureViewModel
    {

        public HydrationViewModel(
            IBundleHelper bundleHelper,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager
        )
            : base(
                bundleHelper,
                navigationService,
                threadService,
                useCaseManager
            )
        {
            StartMeasurementCommand = new AppCommand(async () => { await ExecuteStartMeasurementCommand(); });
            NavigateHomeCommand = new AppCommand(async () => { await ExecuteNavigateHomeCommand(); });
            
            // The value is read once at construction; bundles loaded later are not reflected here.
            // An empty collection leaves the value unset.
            if(_bundleHelper.CurrentBundles != null && _bundleHelper.CurrentBundles.Count > 0)
            {
                // Only the first bundle is read, even when several are current; the value comes
                // from GetLipidsValue and is stored in MoistureValue.
                MoistureValue = GetLipidsValue(_bundleHelper.CurrentBundles[0]);
            }
        }

        public IAppCommand StartMeasurementCommand { get; }
        public IAppCommand NavigateHomeCommand { get; }

        private async Task ExecuteStartMeasurementCommand()
        {
            // Opens the measurement screen, which starts measurements through the measurement
            // helper.
            await _navigationService.NavigateTo<MeasurementViewModel>();
        }

        private async Task ExecuteNavigateHomeCommand()
        {
            // Uses the navigation service's dedicated health app route rather than NavigateBack,
            // so the destination does not depend on how this screen was reached.
            await _navigationService.NavigateToHeahlthApp();
        }

    }
}
