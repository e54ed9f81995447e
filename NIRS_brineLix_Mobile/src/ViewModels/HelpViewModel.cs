/*
 * Backs the help screen with four commands: one opens the contact screen preset to customer
 * support, two open the general terms and privacy notes screens, and one restarts onboarding from
 * its first step.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Onboarding;
using NIRS_brineLix_Mobile.Services.Navigation;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class HelpViewModel : ViewModelBase
    {
        private readonly IUseCaseManager _useCaseManager;

        public HelpViewModel(INavigationService navigationService, IThreadService threadService, IUseCaseManager useCaseManager) : base(navigationService, threadService)
        {
            _useCaseManager = useCaseManager;

            Title = AppResources.Help;

            GetSupportCommand = new AppCommand(async () => { await ExecuteGetSupportCommand(); });
            NavigateToGeneralTermsCommand = new AppCommand(async () => { await ExecuteNavigateToGeneralTermsCommand(); });
            NavigateToPrivacyNotesCommand = new AppCommand(async () => { await ExecuteNavigateToPrivacyNotesCommand(); });
            StartOnboardingCommand = new AppCommand(async () => { await ExecuteStartOnboardingCommand(); });
        }

        public IAppCommand GetSupportCommand { get; }
        private async Task ExecuteGetSupportCommand()
        {
            // Uses NavigateAndForget rather than NavigateTo, with presets that select the customer
            // support category on the contact screen.
            await _navigationService.NavigateAndForget<ContactViewModel>(new ContactPresets(ContactCategory.CustomerSupport));
        }

        public IAppCommand NavigateToGeneralTermsCommand { get; }
        private async Task ExecuteNavigateToGeneralTermsCommand()
        {
            await _navigationService.NavigateTo<GeneralTermsViewModel>();
        }

        public IAppCommand NavigateToPrivacyNotesCommand { get; }
        private async Task ExecuteNavigateToPrivacyNotesCommand()
        {
            await _navigationService.NavigateTo<PrivacyNotesViewModel>();
        }

        public IAppCommand StartOnboardingCommand { get; }

        private async Task ExecuteStartOnboardingCommand()
        {
            // Onboarding items are built from all use cases, not only the compatible ones.
            var useCases = _useCaseManager.AllUseCases.Value;

            // The navigation data is a tuple of the first step for those items and the value true.
            await _navigationService.NavigateTo<OnboardingViewModel>((OnboardingStep.FirstStepFor(OnboardingItem.GetItems(useCases)), true));
        }
    }
}
