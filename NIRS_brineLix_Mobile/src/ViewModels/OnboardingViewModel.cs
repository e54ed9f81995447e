/*
 * Drives one page of a step-by-step onboarding sequence. Each page receives its step and a
 * logged-in flag as navigation data, and moving forward opens a new instance of this view model
 * with the following step. The current step decides which commands can run: Skip and Next on every
 * step but the last, and Ready only on the last. Finishing by Skip or Ready works in one of two
 * ways. If the user is not logged in, it records completed onboarding in user settings and goes
 * home; if they are logged in, it simply navigates back. The website and support mail commands
 * have no can-execute check.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Helpers.Navigation;
using NIRS_brineLix_Mobile.Models.Onboarding;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
	public class OnboardingViewModel : ViewModelBase
    {
		// Private variables

		private readonly IMailPreparer _mailPreparer;
        private readonly INavigationHelper _navigationHelper;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IWebsiteOpener _websiteOpener;

        /// <summary>
        /// Passed along unchanged from step to step, so every page of one sequence chooses the same
        /// finishing path.
        /// </summary>
        private bool _loggedIn;
        private OnboardingStep _onboardingStep;
        /// <summary>
        /// Taken once from the user manager at construction; later changes to the manager's current
        /// user are not picked up unless User is set.
        /// </summary>
        private NIRS_brineLix_App.Models.User.User _user;


		
        // Constructors

		public OnboardingViewModel(IMailPreparer mailPreparer, INavigationHelper navigationHelper, INavigationService navigationService, IThreadService threadService,
								   IUserManager userManager, IUserSettingsManager userSettingsManager, IWebsiteOpener websiteOpener) : base(navigationService, threadService)
		{
			_mailPreparer = mailPreparer;
            _navigationHelper = navigationHelper;
            _userSettingsManager = userSettingsManager;
            _websiteOpener = websiteOpener;

            _user = userManager.CurrentUser;

            OpenCustomerWebsiteCommand = new AppCommand(async () => await ExecuteOpenCustomerWebsiteCommand());
            PrepareSupportMailCommand = new AppCommand(async () => await ExecutePrepareSupportMailCommand());
            // Only these three commands get can-execute checks, and all three read OnboardingStep,
            // whose setter refreshes them.
            SkipCommand = new AppCommand(async () => await ExecuteSkipCommand(), CanExecuteSkipCommand);
            NextCommand = new AppCommand(async () => await ExecuteNextCommand(), CanExecuteNextCommand);
            ReadyCommand = new AppCommand(async () => await ExecuteReadyCommand(), CanExecuteReadyCommand);
		}



		// Applicaiton lifecycle

        public override void Initialize(object navigationData)
        {
            (OnboardingStep onboardingStep, bool loggedIn) = ((OnboardingStep, bool))navigationData;

            // navigationData must be a boxed (OnboardingStep, bool) tuple, the shape
            // ExecuteNextCommand sends; anything else makes the cast above throw. Setting the
            // property rather than the field refreshes the command states for the new step.
            OnboardingStep = onboardingStep;
            _loggedIn = loggedIn;
        }



		// Properties

        public OnboardingStep OnboardingStep
        {
            get => _onboardingStep;
            set => SetPropertyAndRefreshCommands(ref _onboardingStep, value);
        }

        public NIRS_brineLix_App.Models.User.User User 
		{
			get => _user;
            set => SetProperty(ref _user, value);
		}



		// Commands

        public IAppCommand OpenCustomerWebsiteCommand { get; }
       
        private Task ExecuteOpenCustomerWebsiteCommand()
        {
            return _websiteOpener.OpenCustomerWebsite();
        }


        public IAppCommand PrepareSupportMailCommand { get; }
        
        private Task ExecutePrepareSupportMailCommand()
        {
            return _mailPreparer.PrepareSupportMail();
        }

        public IAppCommand SkipCommand { get; }

        private Task ExecuteSkipCommand()
        {
            // Mark onboarding as completed
            if (!_loggedIn)
            {
                // A new UserSettings is built from just the completed onboarding state and handed
                // to the manager before navigation starts; nothing is written for a logged-in
                // user.
                var onboardingState = new NIRS_brineLix_App.Models.UserSettings.OnboardingState(true);
                var userSettings = new NIRS_brineLix_App.Models.UserSettings.UserSettings(onboardingState);

                _userSettingsManager.UpdateUserSettings(userSettings);
            }

            // Navigation
            if (!_loggedIn)
            {
                // Not logged in leads to the home page through the navigation helper; logged in
                // pops back to the previous page instead.
                return _navigationHelper.NavigateToHome();
            }
            else
            {
                return _navigationService.NavigateBack();
            }
        }

        private bool CanExecuteSkipCommand()
        {
            // A null step disables both Skip and Next; on the last step they give way to Ready.
            return OnboardingStep != null && !OnboardingStep.IsLastStep;
        }

        public IAppCommand NextCommand { get; }

        private Task ExecuteNextCommand()
        {
            // The following step comes from the current one; it is sent with the unchanged login
            // flag to a new OnboardingViewModel, which unpacks both in Initialize.
            OnboardingStep nextstep = OnboardingStep.NextStep();

            return _navigationService.NavigateAndForget<OnboardingViewModel>((nextstep, _loggedIn));
        }

        private bool CanExecuteNextCommand()
        {
            return OnboardingStep != null && !OnboardingStep.IsLastStep;
        }

        public IAppCommand ReadyCommand { get; }

        /// <summary>
        /// Same settings write and navigation as ExecuteSkipCommand; the two differ only in when
        /// they are enabled.
        /// </summary>
        private Task ExecuteReadyCommand()
        {
            // Mark onboarding as completed
            if (!_loggedIn)
            {
                var onboardingState = new NIRS_brineLix_App.Models.UserSettings.OnboardingState(true);
                var userSettings = new NIRS_brineLix_App.Models.UserSettings.UserSettings(onboardingState);

                _userSettingsManager.UpdateUserSettings(userSettings);
			}

			// Navigation
			if (!_loggedIn)
            {
                return _navigationHelper.NavigateToHome();
            }
            else
            {
                return _navigationService.NavigateBack();
            }
        }

        private bool CanExecuteReadyCommand()
        {
            // For a non-null step this is the exact opposite of the Skip and Next check, so on any
            // step either Ready or that pair is enabled, never both.
            return OnboardingStep != null && OnboardingStep.IsLastStep;
		}



		// Hardware actions

        public override bool OnBackButtonPressed()
        {
            // Returns true for every press, whatever the step or login state.
            return true;
        } 
    }
}
