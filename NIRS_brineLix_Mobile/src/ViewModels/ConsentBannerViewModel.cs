/*
 * Drives the consent banner shown before login, with the app bar and home button hidden. From here
 * the user can accept all consent and go straight on to logon, open the privacy center to choose
 * settings, open the promotional website or prepare a support mail. Accepting runs synchronously
 * before navigation; each of the other commands awaits the single service call it makes.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Services.ConsentManagement;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Helpers.Navigation;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class ConsentBannerViewModel : ViewModelBase
    {
        private readonly INavigationHelper _navigationHelper;
        private readonly IMailPreparer _mailPreparer;
        private readonly IWebsiteOpener _websiteOpener;
        private readonly IConsentManager _consentManager;

        private string _promotionalWebsite;

        public ConsentBannerViewModel(
            IMailPreparer mailPreparer,
            INavigationHelper navigationHelper,
            INavigationService navigationService,
            IThreadService threadService,
            IWebsiteOpener websiteOpener,
            IConsentManager consentManager)
            : base(navigationService, threadService)
        {
            _mailPreparer = mailPreparer;
            _navigationHelper = navigationHelper;
            _websiteOpener = websiteOpener;
            _consentManager = consentManager;

            // Hidden so the banner can only be left through its own commands.
            IsAppBarEnabled = false;
            ShowHomeButton = false;

            Title = AppResources.Login;

            OpenWebsiteCommand = new AppCommand(
                async () => await ExecuteOpenWebsiteCommand()
            );

            AcceptAllCommand = new AppCommand(
                () => ExecuteAcceptAllCommand()
            );

            OpenSettingsCommand = new AppCommand(
                async () => await ExecuteOpenSettingsCommand()
            );

            GetSupportCommand = new AppCommand(
                async () => await ExecuteGetSupportCommand()
            );
        }

        public string PromotionalWebsite
        {
            get => _promotionalWebsite;
            set => SetProperty(ref _promotionalWebsite, value);
        }

        #region OpenWebsite Command

        public IAppCommand OpenWebsiteCommand { get; }

        private async Task ExecuteOpenWebsiteCommand()
        {
            await _websiteOpener.OpenPromotionalWebsite();
        }

        #endregion

        #region AcceptAll Command

        public IAppCommand AcceptAllCommand { get; }

        private void ExecuteAcceptAllCommand()
        {
            // Consent is recorded before navigating, so the logon page starts with the choice
            // already made.
            _consentManager.AcceptAll();
            _navigationHelper.NavigateToLogon();
        }

        #endregion

        #region OpenSettings Command

        public IAppCommand OpenSettingsCommand { get; }

        private async Task ExecuteOpenSettingsCommand()
        {
            // Passes false as navigation data. ConsentPrivacyCenterViewModel.Initialize reads it
            // as its logged-in flag, so saving or accepting there leads on to logon rather than
            // back to this banner.
            await _navigationService.NavigateTo<ConsentPrivacyCenterViewModel>(false);
        }

        #endregion

        #region Open Support Command

        public IAppCommand GetSupportCommand { get; }

        private async Task ExecuteGetSupportCommand()
        {
            // Hands off to the mail preparer to open a support mail draft.
            await _mailPreparer.PrepareSupportMail();
        }

        #endregion
    }
}
