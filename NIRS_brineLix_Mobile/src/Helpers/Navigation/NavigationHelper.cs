/*
 * Wraps the navigation service with the extra work each destination needs. Logon and the consent
 * banner first reset the culture to the device default and then navigate. Home navigates first and
 * only then reloads the compatible use cases and asks for the default spectrometer to be
 * connected. All four collaborators come from the constructor, which rejects null for each of
 * them.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App;
using NIRS_brineLix_App.UX.Helpers.Culture;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_Mobile.Services.Navigation;

namespace NIRS_brineLix_Mobile.Helpers.Navigation
{
    public class NavigationHelper : INavigationHelper
    {
        private readonly ICultureHelper _cultureHelper;
        private readonly INavigationService _navigationService;
        private readonly ISpectrometerConnectionProcessHandler _spectrometerConnectionProcessHandler;
        private readonly IUseCaseManager _useCaseManager;

        public NavigationHelper(
            ICultureHelper cultureHelper,
            INavigationService navigationService,
            ISpectrometerConnectionProcessHandler spectrometerConnectionProcessHandler,
            IUseCaseManager useCaseManager)
        {
            Preconditions.ThrowIfNull(cultureHelper, nameof(cultureHelper));
            Preconditions.ThrowIfNull(navigationService, nameof(navigationService));
            Preconditions.ThrowIfNull(spectrometerConnectionProcessHandler, nameof(spectrometerConnectionProcessHandler));
            Preconditions.ThrowIfNull(useCaseManager, nameof(useCaseManager));

            _cultureHelper = cultureHelper;
            _navigationService = navigationService;
            _spectrometerConnectionProcessHandler = spectrometerConnectionProcessHandler;
            _useCaseManager = useCaseManager;
        }

        public Task NavigateToLogon()
        {
            // Before the user is authenticated, we need to set the culture value to the device's culture
            _cultureHelper.SetCurrentCultureToDefault();

            return _navigationService.NavigateToLogon();
        }

        public Task NavigateToConsentBanner()
        {
            // We need to set the culture value to the device's culture
            _cultureHelper.SetCurrentCultureToDefault();

            return _navigationService.NavigateToConsentBanner();
        }

        /// <summary>
        /// The order matters: the loading and connecting calls run only after the navigation task
        /// has finished, and neither call is awaited here.
        /// </summary>
        public async Task NavigateToHome()
        {
            await _navigationService.NavigateToHome();

            // Both flags are set, so the reload also asks for the display templates and the
            // predefined metadata templates to be refreshed.
            _useCaseManager.LoadCompatibleUseCases(
                new UseCaseDataLoadingOptions
                {
                    ShouldRefreshDisplayTemplates = true,
                    ShouldRefreshPredefinedMetadataTemplates = true
                });

            // Runs after the use-case load call has returned.
            _spectrometerConnectionProcessHandler.ConnectDefaultSpectrometer();
        }
    }
}
