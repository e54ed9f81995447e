/*
 * Backs an account screen that shows the signed-in user and offers logoff and account
 * deactivation. Both actions are delegated to the logoff handler. Each one navigates to the logon
 * screen only when the handler returns true. On false the user stays on this page. The user is
 * read once from the user manager at construction.
 */
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Logoff;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class AccountViewModel : ViewModelBase
    {
        private readonly ILogoffProcessHandler _logoffProcessHandler;
        private readonly IUserManager _userManager;

        private TokenizedUser _currentUser;

        public AccountViewModel(ILogoffProcessHandler logoffProcessHandler,
            INavigationService navigationService,
            IThreadService threadService,
            IUserManager userManager)
            : base(navigationService,
                threadService)
        {
            _logoffProcessHandler = logoffProcessHandler;
            _userManager = userManager;
            Title = AppResources.Settings;
            // A snapshot taken at construction; CurrentUser is not refreshed if the user manager's
            // current user changes later.
            _currentUser = _userManager.CurrentUser;
            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            LogoffCommand = new AppCommand(async() => await ExecuteLogoffCommand());
            DeactivateAccountCommand = new AppCommand(async() => await ExecuteDeactivateAccountCommand());
        }

        public TokenizedUser CurrentUser
        {
            get { return _currentUser; }
            set { SetProperty(ref _currentUser, value); }
        }

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        public IAppCommand LogoffCommand { get; }

        private async Task ExecuteLogoffCommand()
        {
            // The handler's boolean result decides navigation: true moves to logon, while false,
            // for example a logoff that does not complete, leaves the screen unchanged.
            if (await _logoffProcessHandler.ExecuteInteractiveLogoff())
            {
                await _navigationService.NavigateToLogon();
            }
        }

        public IAppCommand DeactivateAccountCommand { get; }

        private async Task ExecuteDeactivateAccountCommand()
        {
            // Same contract as logoff: only a true result from DeactivateAndLogOff leaves this
            // screen for logon.
            if (await _logoffProcessHandler.DeactivateAndLogOff())
            {
                await _navigationService.NavigateToLogon();
            }
        }
    }
}
