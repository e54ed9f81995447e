/*
 * Shows the privacy notice page. The document address is built from the current backend's
 * resources location when the page is initialized, and a single command leaves the page.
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
    public class PrivacyNotesPreLogonViewModel : ViewModelBase
    {
		// Private variables

		private readonly IBackendHelper _backendHelper;

        private Uri _source;
        private string _errorMessage;
		
		
		
		// Constructors

		public PrivacyNotesPreLogonViewModel(IBackendHelper backendHelper, INavigationService navigationService, IThreadService threadService) : base(navigationService, threadService)
		{
			_backendHelper = backendHelper;
            Title = AppResources.Help;
			// Formatted once here by inserting the privacy notes label into the loading-failed
			// template, so the text is ready before any load is attempted.
			_errorMessage = string.Format(AppResources.LoadingFailedMessage, AppResources.PrivacyNotes);

			NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
		}
		
		
		
		// Application lifecycle

        public override Task InitializeAsync(object navigationData)
        {
            // Resolved with the Uri(Uri, string) constructor, so a base path without a trailing
            // slash loses its last segment before the relative path is added. The backend
            // configuration is read at initialization, not in the constructor, so the one current
            // at navigation time is used.
            Source = new Uri(_backendHelper.CurrentBackendConfiguration.ResourcesUri, "TermsAndConditions/brineLix%20NIR%20spectroscopy%20solution%20Privacy%20Notice.htm");

            return Task.CompletedTask;
        }
        
		
		
		// Properties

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

		
		
		// Commands

		public IAppCommand NavigateBackCommand { get; }

		private Task ExecuteNavigateBackCommand()
		{
			return _navigationService.NavigateBack();
		}
	}
}
