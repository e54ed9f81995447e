/*
 * Logs a user on, either silently from a cached account or interactively, and undoes partial
 * logons on failure. Both paths share ExecuteLogon. It registers the app with the current backend
 * region, identifies the user with the app identity, loads and applies user settings, and finally
 * starts sync. The two paths differ only in the identification and settings-loading methods they
 * pass in. On failure, the silent path keeps asking the user to retry or log out, while the
 * interactive path logs off silently and reports false.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Authentication;
using NIRS_brineLix_App.Exceptions.User;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Logoff;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_App.UX.Services.Sync;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using NIRS_brineLix_App.UX.Helpers.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.Logon
{
    public class LogonProcessHandler : ILogonProcessHandler
    {
        private readonly IAppRegistrator _appRegistrator;
        private readonly IAuthenticator _authenticator;
        private readonly IBackendHelper _backendHelper;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ILogoffProcessHandler _logoffProcessHandler;
        private readonly ISyncService _syncService;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserManager _userManager;
        private readonly IUserAppSettingsManager _userAppSettingsManager;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IWebsiteOpener _websiteOpener;

        public LogonProcessHandler(
            IAppRegistrator appRegistrator,
            IAuthenticator authenticator,
            IBackendHelper backendHelper,
            IUserInteractionService userInteractionService,
            IExceptionHelper exceptionHelper,
            ILogoffProcessHandler logoffProcessHandler,
            ISyncService syncService,
            IUseCaseManager useCaseManager,
            IUserManager userManager,
            IUserAppSettingsManager userAppSettingsManager,
            IUserSettingsManager userSettingsManager,
            IWebsiteOpener websiteOpener)
        {
            _appRegistrator = appRegistrator;
            _authenticator = authenticator;
            _backendHelper = backendHelper;
            _userInteractionService = userInteractionService;
            _exceptionHelper = exceptionHelper;
            _logoffProcessHandler = logoffProcessHandler;
            _syncService = syncService;
            _useCaseManager = useCaseManager;
            _userManager = userManager;
            _userAppSettingsManager = userAppSettingsManager;
            _userSettingsManager = userSettingsManager;
            _websiteOpener = websiteOpener;
        }

        /// <summary>
        /// Returns false without any dialog when no account is cached. Otherwise it loops until the
        /// logon succeeds or a logoff completes.
        /// </summary>
        public async Task<bool> ExecuteSilentLogon()
        {
            while (true)
            {
                try
                {
                    if (!await _authenticator.HasCachedAccount())
                        return false;

                    await ExecuteLogon(
                        _userManager.IdentifyUserSilently,
                        _userSettingsManager.LoadUserSettings);

                    return true;
                }
                catch (System.Exception ex)
                {
                    // A true answer loops again. A false one starts an interactive logoff, which
                    // ends the loop only if it completes, so a logoff the user cancels because of
                    // sync data also leads to another attempt.
                    if (!await _exceptionHelper
                        .LogExceptionAndShowDecisionDialog(
                        ex,
                        UserOption.Retry,
                        UserOption.Logout,
                        nameof(ExecuteSilentLogon)))
                    {
                        if (await _logoffProcessHandler.ExecuteInteractiveLogoff())
                            break;
                    }
                }
            }

            return false;
        }

        public async Task<bool> ExecuteInteractiveLogon()
        {
            try
            {
                // The interactive path uses IdentifyUserInteractively and LoadRemoteUserSettings;
                // the silent path uses IdentifyUserSilently and LoadUserSettings.
                await ExecuteLogon(
                    _userManager.IdentifyUserInteractively,
                    _userSettingsManager.LoadRemoteUserSettings);

                // Use cases, with refreshed display and predefined metadata templates, are loaded
                // only on this path. A failure here still undoes the completed logon in the catch
                // clauses.
                await _useCaseManager.LoadCompatibleUseCases(new UseCaseDataLoadingOptions
                {
                    ShouldRefreshDisplayTemplates = true,
                    ShouldRefreshPredefinedMetadataTemplates = true
                });
                return true;
            }
            catch (UnregisteredUserException ex)
            {
                // Like every catch here, this one ends in a silent logoff, since ExecuteLogon may
                // already have applied settings or started sync before the failure. The
                // registration offer is shown before that logoff.
                await OfferPossibilityToRegister(ex);

                await _logoffProcessHandler.ExecuteSilentLogoff();
                return false;
            }
            catch (AuthenticationClientException ex) when (ex.Error.ErrorIdentifier == ErrorIdentifier.Authentication_OperationCanceled)
            {
                // A sign-in cancelled with Authentication_OperationCanceled is only logged, never
                // shown as an error dialog.
                await _logoffProcessHandler.ExecuteSilentLogoff();
                _exceptionHelper.LogException(ex, nameof(ExecuteInteractiveLogon));

                return false;
            }
            catch (System.Exception ex)
            {
                await _logoffProcessHandler.ExecuteSilentLogoff();

                await _exceptionHelper
                    .LogExceptionAndShowDialog(
                        ex,
                        nameof(ExecuteInteractiveLogon));

                return false;
            }
        }

        private async Task ExecuteLogon(
            Func<BackendRegion, Guid, Task> userIdentification,
            Func<Task> userSettingsLoading)
        {
            // Registration must come first because identification reads AppIdentity. Sync is
            // started only after every earlier step has succeeded.
            await _appRegistrator.LoadOrRegister(_backendHelper.CurrentBackendRegion);
            await IdentifyUserWithConditionalReregistration(userIdentification);
            await userSettingsLoading();

            _userAppSettingsManager.ApplySettings();

            _syncService.Start();
        }

        private async Task IdentifyUserWithConditionalReregistration(Func<BackendRegion, Guid, Task> userIdentification)
        {
            try
            {
                await userIdentification(
                    _backendHelper.CurrentBackendRegion,
                    _appRegistrator.AppIdentity);
            }
            catch (ApiUnsuccessfulResponseException aurEx) when (aurEx.ProblemDetails?.ErrorCode == "API0097")
            {
                // backend and app are out of sync regarding the the app identity, so we reregister
                _exceptionHelper.LogException(aurEx, nameof(IdentifyUserWithConditionalReregistration));

                // Reregistration replaces the app identity, and identification is then retried
                // once, always silently, even if the first attempt was interactive. A second
                // failure propagates to the caller. A null ProblemDetails or any other error code
                // is not caught by this clause.
                await _appRegistrator.Reregister(_backendHelper.CurrentBackendRegion);
                await _userManager.IdentifyUserSilently(
                    _backendHelper.CurrentBackendRegion,
                    _appRegistrator.AppIdentity);
            }
        }

        /// <summary>
        /// Shows the message carried by the exception's error. The customer website opens only on a
        /// true decision, and either way the caller logs off afterwards.
        /// </summary>
        private async Task OfferPossibilityToRegister(UnregisteredUserException ex)
        {
            var decision = await _userInteractionService.ShowDecision(
                ex.Error.GetErrorMessage(),
                UserOption.GoToWebsite,
                UserOption.Cancel);

            if (decision)
                await _websiteOpener.OpenCustomerWebsite();
        }
    }
}
