/*
 * Ends the user's session locally, optionally after asking the user, and can first deactivate the
 * account on the backend. The silent logoff is the shared core. The interactive variant adds a
 * confirmation only when sync data exists, and deactivation runs the silent logoff only after the
 * backend call succeeds. The boolean results tell whether the session actually ended.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Services.Sync;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Logoff
{
    public class LogoffProcessHandler : ILogoffProcessHandler
    {
        private readonly IAuthenticator _authenticator;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ISyncService _syncService;
        private readonly IUserManager _userManager;
        private readonly IUserAppSettingsManager _userAppSettingsManager;

        public LogoffProcessHandler(
            IAuthenticator authenticator,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IUserInteractionService userInteractionService,
            IExceptionHelper exceptionHelper,
            ISyncService syncService,
            IUserManager userManager,
            IUserAppSettingsManager userAppSettingsManager)
        {
            _authenticator = authenticator;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _userInteractionService = userInteractionService;
            _exceptionHelper = exceptionHelper;
            _syncService = syncService;
            _userManager = userManager;
            _userAppSettingsManager = userAppSettingsManager;
        }

        /// <summary>
        /// Sync is stopped before its data is removed. Each step awaits the previous one, so an
        /// exception skips all the steps after it. Spectrometers are disconnected last: the
        /// use-case reload that follows then finds no user and loads nothing.
        /// </summary>
        public async Task ExecuteSilentLogoff()
        {
            await _syncService.Stop();
            await _syncService.RemoveAllSyncData();
            await _authenticator.ClearTokenCache();
            _userAppSettingsManager.RevokeSettings();
            _userManager.ResetUser();
            _connectedSpectrometerManager.DisconnectAllSpectrometers();
        }

        /// <summary>
        /// Returns false and changes nothing when the user declines. Without sync data, no question
        /// is asked and the logoff always runs.
        /// </summary>
        public async Task<bool> ExecuteInteractiveLogoff()
        {
            bool confirmationNeeded = _syncService.HasSyncData();

            // The flag is reused: after the dialog it is true only when the user did not confirm,
            // and that aborts the logoff.
            if (confirmationNeeded)
                confirmationNeeded = !await ConfirmLogoff();

            if (confirmationNeeded)
                return false;

            await ExecuteSilentLogoff();
            return true;
        }

        /// <summary>
        /// ExecuteInteractiveLogoff proceeds only on a true result.
        /// </summary>
        private Task<bool> ConfirmLogoff()
        {
            return _userInteractionService
                .ShowDecision(new Message(
                    AppResources.Logout,
                    AppResources.Logoff_CachedDataWarning),
                    UserOption.Logout,
                    UserOption.Cancel);
        }

        /// <summary>
        /// First asks for confirmation, then deactivates on the backend, then runs the silent
        /// logoff. A refusal returns false with nothing changed.
        /// </summary>
        public async Task<bool> DeactivateAndLogOff()
        {
            try
            {
                if (await ConfirmDeactivation())
                {
                    // If deactivation throws, the local logoff is skipped and the user stays
                    // logged on. Errors from the dialog or the logoff are also caught, logged and
                    // shown, and the method returns false.
                    await _userManager.DeactivateUser();
                    await ExecuteSilentLogoff();
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(DeactivateAndLogOff));
            }

            return false;
        }

        private Task<bool> ConfirmDeactivation()
        {
            return _userInteractionService
                .ShowDecision(new Message(
                    AppResources.User_Delete,
                    AppResources.User_Delete_Message),
                    UserOption.Yes,
                    UserOption.No);
        }
    }
}
