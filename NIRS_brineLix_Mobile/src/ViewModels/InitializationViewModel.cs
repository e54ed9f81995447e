using System.Threading.Tasks;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.ConsentManagement;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Logon;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Services.Sync;
using NIRS_brineLix_Mobile.Helpers.Navigation;
using NIRS_brineLix_Mobile.Models.Onboarding;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    /// <summary>
    /// The splash screen's start chain: backend configuration, consent SDK, silent logon; then the
    /// consent banner, logon, onboarding or home, the way LogonViewModel continues after a logon.
    /// </summary>
    public class InitializationViewModel : ViewModelBase
    {
        private readonly IBackendHelper _backendHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IConsentManager _consentManager;
        private readonly ILogonProcessHandler _logonProcessHandler;
        private readonly INavigationHelper _navigationHelper;
        private readonly ISyncService _syncService;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserSettingsManager _userSettingsManager;

        public InitializationViewModel(IBackendHelper backendHelper, IConnectedSpectrometerManager connectedSpectrometerManager, IConsentManager consentManager,
                                       ILogonProcessHandler logonProcessHandler, INavigationHelper navigationHelper, INavigationService navigationService,
                                       ISyncService syncService, IThreadService threadService, IUseCaseManager useCaseManager, IUserSettingsManager userSettingsManager)
            : base(navigationService, threadService)
        {
            _backendHelper = backendHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _consentManager = consentManager;
            _logonProcessHandler = logonProcessHandler;
            _navigationHelper = navigationHelper;
            _syncService = syncService;
            _useCaseManager = useCaseManager;
            _userSettingsManager = userSettingsManager;

            IsAppBarEnabled = false;
            ShowHomeButton = false;
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // The backend configuration must be known before anything reads the current region.
            await _backendHelper.Init();

            // Calibrations queued offline get their validated data once the sync has sent them.
            _syncService.Subscribe(_connectedSpectrometerManager.UpdateCalibrationData, null, null, null);

            _consentManager.InitOneTrustSDKData();
            await _consentManager.WaitForInitializationAsync();
            if (_consentManager.ShouldShowBanner)
            {
                await _navigationHelper.NavigateToConsentBanner();
                return;
            }

            if (!await _logonProcessHandler.ExecuteSilentLogon())
            {
                await _navigationHelper.NavigateToLogon();
                return;
            }

            if (_userSettingsManager.CurrentUserSettings.Value.OnboardingState.IsPerformed)
            {
                await _navigationHelper.NavigateToHome();
            }
            else
            {
                var useCases = _useCaseManager.AllUseCases.Value;
                await _navigationService.NavigateToOnboarding((OnboardingStep.WelcomeStepFor(OnboardingItem.GetItems(useCases)), false));
            }
        }

        public override bool OnBackButtonPressed()
        {
            // Nothing lies behind the splash screen.
            return true;
        }
    }
}
