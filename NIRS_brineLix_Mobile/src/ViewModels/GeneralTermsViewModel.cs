/*
 * Shows the general terms document under the Help title by pointing Source at a page below the
 * current backend's resources URI. It also keeps a prepared error message for when loading fails
 * and a command to go back.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class GeneralTermsViewModel : ViewModelBase
    {
        private readonly IBackendHelper _backendHelper;
        private Uri _source;
        private string _errorMessage;

        public GeneralTermsViewModel(IBackendHelper backendHelper, INavigationService navigationService, IThreadService threadService)
            : base(navigationService, threadService)
        {
            _backendHelper = backendHelper;

            Title = AppResources.Help;

            // Built once, by inserting the terms document's name into the generic loading-failed
            // text.
            _errorMessage = string.Format(AppResources.LoadingFailedMessage, AppResources.GeneralTerms);

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Resolved at navigation time, so it follows the backend configuration current then.
            // Standard relative URI resolution keeps the base's last path segment only if the base
            // ends with a slash.
            Source = new Uri(_backendHelper.CurrentBackendConfiguration.ResourcesUri, @"TermsAndConditions/Brinelix%20TC%20of%20Sale%20-%20Spectroscopy%20Solutions.htm");

            return Task.CompletedTask;
        }

        #region Properties

        public Uri Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        #endregion

        #region Commands

        public IAppCommand NavigateBackCommand { get; }
        /// <summary>
        /// Returns the navigation task directly instead of awaiting it, since no work follows.
        /// </summary>
        private Task ExecuteNavigateBackCommand()
        {
            return _navigationService.NavigateBack();
        }

        #endregion
    }
}
