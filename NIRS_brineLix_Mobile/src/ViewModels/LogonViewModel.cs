/*
 * Drives the logon page, where the user can pick a backend region, start an interactive logon,
 * prepare a support mail, open the promotional website or view the pre-logon privacy notes. The
 * region and its promotional website display name are read once in the constructor, and choosing
 * another region navigates to the logon page again. A logon sets IsLoggingOn, which disables
 * region selection and logon until the attempt ends. On success the user is routed either home or
 * into onboarding.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_App.UX.Helpers.Logon;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Helpers.Navigation;
using NIRS_brineLix_Mobile.Models.Onboarding;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class LogonViewModel : ViewModelBase
    {
        private readonly IBackendHelper _backendHelper;
        private readonly IBackendSettingsRepository _backendSettingsRepository;
        private readonly ILogonProcessHandler _logonProcessHandler;
        private readonly IMailPreparer _mailPreparer;
        private readonly INavigationHelper _navigationHelper;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IWebsiteOpener _websiteOpener;

        private BackendRegion _backendRegion;
        private bool _isLoggingOn;
        private string _promotionalWebsite;

        public LogonViewModel(IBackendHelper backendHelper, IBackendSettingsRepository backendSettingsRepository, ILogonProcessHandler logonProcessHandler, IMailPreparer mailPreparer, INavigationHelper navigationHelper, INavigationService navigationService, IThreadService threadService, IUseCaseManager useCaseManager, IUserSettingsManager userSettingsManager, IWebsiteOpener websiteOpener)
            : base(navigationService, threadService)
        {
            _backendHelper = backendHelper;
            _backendSettingsRepository = backendSettingsRepository;
            _logonProcessHandler = logonProcessHandler;
            _mailPreparer = mailPreparer;
            _navigationHelper = navigationHelper;
            _useCaseManager = useCaseManager;
            _userSettingsManager = userSettingsManager;
            _websiteOpener = websiteOpener;

            IsAppBarEnabled = false;
            ShowHomeButton = false;
            Title = AppResources.Login;
            // Fields are assigned directly instead of through the properties, so the BackendRegion
            // setter's navigation callback does not fire during construction.
            _backendRegion = _backendHelper.CurrentBackendRegion;
            // Only the display name is taken from the region's contact info, using the
            // configuration that the settings repository resolves for the current region.
            _promotionalWebsite = _backendRegion.GetConfiguration(_backendSettingsRepository).ContactInfo.PromotionalWebsiteDisplayName;

            SelectRegionCommand = new AppCommand(async () => await ExecuteSelectRegionCommand(), CanExecuteSelectRegionCommand);
            LogonCommand = new AppCommand(async () => await ExecuteLogonCommand(), CanExecuteLogonCommand);
            GetSupportCommand = new AppCommand(async () => await ExecuteGetSupportCommand());
            OpenWebsiteCommand = new AppCommand(async () => await ExecuteOpenWebsiteCommand());
            NavigateToPrivacyNotesCommand = new AppCommand(async () => await ExecuteNavigateToPrivacyNotesCommand());
        }

        #region Properties
        public BackendRegion BackendRegion
        {
            get => _backendRegion;
            // After a region is set, the callback navigates to the logon page through the
            // navigation helper, so the page is shown again for the new region.
            set => SetProperty(ref _backendRegion, value, async () => await _navigationHelper.NavigateToLogon());
        }

        public bool IsLoggingOn
        {
            get => _isLoggingOn;
            // The refreshing setter is used because the CanExecute checks of SelectRegionCommand
            // and LogonCommand both read this flag, so they are re-evaluated when a logon starts
            // and ends.
            set => SetPropertyAndRefreshCommands(ref _isLoggingOn, value);
        }

        public string PromotionalWebsite
        {
            get => _promotionalWebsite;
            set => SetProperty(ref _promotionalWebsite, value);
        }
        #endregion

        #region Commands
        public IAppCommand SelectRegionCommand { get; }

        private async Task ExecuteSelectRegionCommand()
        {
            // The chosen region is assigned through the property rather than the field, so that
            // the navigation callback in its setter runs.
            BackendRegion = await _backendHelper.SetBackendRegion();
        }

        private bool CanExecuteSelectRegionCommand()
        {
            return IsLoggingOn == false;
        }

        public IAppCommand LogonCommand { get; }

        private async Task ExecuteLogonCommand()
        {
            IsLoggingOn = true;

            // A false result leaves the user on this page, and only the flag reset below takes
            // effect.
            if (await _logonProcessHandler.ExecuteInteractiveLogon())
            {
                // OnboardingState.IsPerformed picks the target: users who have finished onboarding
                // go home, and all others start it.
                if (_userSettingsManager.CurrentUserSettings.Value.OnboardingState.IsPerformed)
                {
                    await _navigationHelper.NavigateToHome();
                }
                else
                {
                    var useCases = _useCaseManager.AllUseCases.Value;
                    // Onboarding starts at the welcome step built from the items for all use
                    // cases, with false passed as the second value of the tuple.
                    await _navigationService.NavigateToOnboarding((OnboardingStep.WelcomeStepFor(OnboardingItem.GetItems(useCases)), false));
                }
            }

            // This reset runs after a successful or a failed logon, so both commands become
            // available again either way.
            IsLoggingOn = false;
        }

        private bool CanExecuteLogonCommand()
        {
            return IsLoggingOn == false;
        }

        public IAppCommand GetSupportCommand { get; }

        private async Task ExecuteGetSupportCommand()
        {
            await _mailPreparer.PrepareSupportMail();
        }

        public IAppCommand OpenWebsiteCommand { get; }

        private async Task ExecuteOpenWebsiteCommand()
        {
            await _websiteOpener.OpenPromotionalWebsite();
        }

        public IAppCommand NavigateToPrivacyNotesCommand { get; }

        private Task ExecuteNavigateToPrivacyNotesCommand()
        {
            // No navigation data is passed to the pre-logon privacy notes page.
            return _navigationService.NavigateTo<PrivacyNotesPreLogonViewModel>(null);
        }
        #endregion
    }
}
