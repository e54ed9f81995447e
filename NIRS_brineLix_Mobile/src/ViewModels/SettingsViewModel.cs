/*
 * Settings hub page. It exposes the current user for display and one command per settings area,
 * and each command only pushes the matching page through the navigation service. No command is
 * given a can-execute check.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {
		// Private variables

		private User _user;
		
		
		
		// Constructors

		public SettingsViewModel(INavigationService navigationService, IThreadService threadService, IUserManager userManager) : base(navigationService, threadService)
		{
			Title = AppResources.Settings;

			// Read once at construction; the property does not follow later changes in the user
			// manager unless it is set.
			_user = userManager.CurrentUser;

			NavigateToSpectrometerSelectionCommand = new AppCommand(async () => await ExecuteNavigateToSpectrometerSelectionCommand());
			NavigateToGlobalSettingsCommand = new AppCommand(async () => await ExecuteNavigateToGlobalSettingsCommand());
			NavigateToAccountCommand = new AppCommand(async () => await ExecuteNavigateToAccountCommand());
			NavigateToAboutCommand = new AppCommand(async () => await ExecuteNavigateToAboutCommand());
			NavigateToAppliationsSettingsCommand = new AppCommand(async () => await ExecuteNavigateToAppliationsSettingsCommand());
			NavigateToPrivacyCenterCommand = new AppCommand(async () => await ExecuteNavigateToPrivacyCenterCommand());
			NavigateToHealthAppCommand = new AppCommand(async () => await ExecuteNavigateToHealthAppCommand());
		}
		
		
		
		// Properties

		public User User 
		{
			get => _user;
            set => SetProperty(ref _user, value);
		}
		
		
		
		// Commands

		public IAppCommand NavigateToSpectrometerSelectionCommand { get; }

		private Task ExecuteNavigateToSpectrometerSelectionCommand()
		{
			// Each command in this block starts one navigation and returns its task, so the
			// command completes when that navigation does.
			return _navigationService.NavigateTo<SpectrometerSelectionViewModel>();
		}

		public IAppCommand NavigateToGlobalSettingsCommand { get; }

		private Task ExecuteNavigateToGlobalSettingsCommand()
		{
			return _navigationService.NavigateTo<GlobalSettingsViewModel>();
		}

		public IAppCommand NavigateToAccountCommand { get; }

		private Task ExecuteNavigateToAccountCommand()
		{
			return _navigationService.NavigateTo<AccountViewModel>();
		}

		public IAppCommand NavigateToAboutCommand { get; }

		private Task ExecuteNavigateToAboutCommand()
		{
			return _navigationService.NavigateTo<AboutViewModel>();
		}

		public IAppCommand NavigateToAppliationsSettingsCommand { get; }

		private Task ExecuteNavigateToAppliationsSettingsCommand()
		{
			// This target and the privacy center receive true as navigation data, unlike the other
			// targets; its meaning is up to the target view model's Initialize.
			return _navigationService.NavigateTo<ApplicationSettingsViewModel>(true);
		}

		public IAppCommand NavigateToPrivacyCenterCommand { get; }

        private Task ExecuteNavigateToPrivacyCenterCommand()
        {
            return _navigationService.NavigateTo<ConsentPrivacyCenterViewModel>(true);
        }

		public IAppCommand NavigateToHealthAppCommand { get; }

		private Task ExecuteNavigateToHealthAppCommand()
		{
			// The health app is reached through its own navigation service method rather than
			// through a generic NavigateTo with a view model type.
			return _navigationService.NavigateToHeahlthApp();
		}
	}
}
