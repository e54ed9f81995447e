/*
 * Lets the user review consent categories and either save their choice or accept all, then leaves
 * the page. The category list is read from the consent manager in the constructor and read again
 * whenever the manager raises DataForBannerUpdatedEvent. The logged-in flag passed as navigation
 * data decides where saving or accepting goes: to logon when not logged in, otherwise back to the
 * previous page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.ConsentManagement;
using NIRS_brineLix_App.Services.ConsentManagement;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Helpers.Navigation;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class ConsentPrivacyCenterViewModel : ViewModelBase
    {
        private readonly INavigationHelper _navigationHelper;
        private readonly IConsentManager _consentManager;

        /// <summary>
        /// False until Initialize sets it from the navigation data.
        /// </summary>
        private bool _loggedIn;

        /// <summary>
        /// Starts as an empty read-only collection rather than null.
        /// </summary>
        private ReadOnlyCollection<ConsentCategory> _consentGroups = new ReadOnlyCollection<ConsentCategory>(Array.Empty<ConsentCategory>());

        public ConsentPrivacyCenterViewModel(
            INavigationHelper navigationHelper,
            INavigationService navigationService,
            IThreadService threadService,
            IConsentManager consentManager)
            : base(navigationService, threadService)
        {
            _navigationHelper = navigationHelper;
            _consentManager = consentManager;

            // Subscribed in the constructor, so the list can refresh even before Initialize runs.
            _consentManager.DataForBannerUpdatedEvent += ConsentManager_DataForBannerUpdatedEvent;

            IsAppBarEnabled = false;
            ShowHomeButton = false;

            Title = AppResources.Login;

            NavigateBackCommand = new AppCommand(
                async () => await ExecuteNavigateBackCommand()
            );

            AcceptAllCommand = new AppCommand(
                async () => await ExecuteAcceptAllCommand()
            );

            SaveConsentCommand = new AppCommand(
                async () => await ExecuteSaveConsentCommand()
            );

            UpdateConsentGroups();
        }

        public override void Initialize(object navigationData)
        {
            // navigationData must be a boxed bool; the banner passes false, so leaving the page
            // from there goes to logon.
            _loggedIn = (bool)navigationData;
        }

        private void ConsentManager_DataForBannerUpdatedEvent(object sender, EventArgs e)
        {
            UpdateConsentGroups();
        }

        private void UpdateConsentGroups()
        {
            // Takes the manager's current categories as they are and raises a change for the bound
            // list.
            ConsentGroups = _consentManager.ConsentCategories;
        }

        public ReadOnlyCollection<ConsentCategory> ConsentGroups
        {
            get => _consentGroups;
            set => SetProperty(ref _consentGroups, value);
        }

        #region SaveConsent Command

        public IAppCommand SaveConsentCommand { get; }

        private Task ExecuteSaveConsentCommand()
        {
            // Saves and applies the current choices before leaving, so the next page sees them in
            // effect.
            _consentManager.SaveConsentAndApply();

            return Navigate();
        }

        #endregion

        #region AcceptAll Command

        public IAppCommand AcceptAllCommand { get; }

        private Task ExecuteAcceptAllCommand()
        {
            // Accepts every category, then leaves the page the same way saving does.
            _consentManager.AcceptAll();

            return Navigate();
        }

        #endregion

        #region NavigateBack Command

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        #endregion

        /// <summary>
        /// Example: opened from the banner with false, this goes to logon; opened with true by a
        /// logged-in user, it goes back instead.
        /// </summary>
        private Task Navigate()
        {
            return !_loggedIn ? _navigationHelper.NavigateToLogon() : _navigationService.NavigateBack();
        }
    }
}
