/*
 * Shows the health dashboard. On initialization it picks the compatible use case with a fixed
 * identity, makes it current and, if a current use case is then set, loads its bundles through the
 * bundle helper. It also offers navigation to the hydration screen and keeps the back button from
 * leaving.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.HealthApp;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class HealthDashboardViewModel : AbstractMoistureViewModel
    {
        public HealthDashboardViewModel(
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
            NavigateToHydrationCommand = new AppCommand(async () => { await ExecuteNavigateToHydrationCommand(); });
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Wait for the animation to finish
            await Task.Delay(100);

            // FirstOrDefault yields null when no compatible use case carries this identity; that
            // null is still passed to SetCurrentUseCase, and the null check below guards bundle
            // loading in that case.
            var newUseCase = _useCaseManager.CompatibleUseCases.Value.FirstOrDefault(o => o.UseCaseIdentity == "USC-P.0-HYD.0");
            _useCaseManager.SetCurrentUseCase(newUseCase);
            
            if (_useCaseManager.CurrentUseCase.Value == null)
            {
                return;
            }
            else
            {
                // Initialization only finishes after the bundles for the chosen use case have been
                // loaded.
                await _bundleHelper.LoadBundles(_useCaseManager.CurrentUseCase.Value);
            }
        }
        public IAppCommand NavigateToHydrationCommand { get; }

        private async Task ExecuteNavigateToHydrationCommand()
        {
            await _navigationService.NavigateTo<HydrationViewModel>();
        }

        public override bool OnBackButtonPressed()
        {
            // Prevents navigation
            return true;
        }

    }
}
