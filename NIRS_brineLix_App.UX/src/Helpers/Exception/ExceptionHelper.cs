/*
 * Logs exceptions and shows them to the user as dialogs. Dialog text always comes from
 * IErrorMessageCreator's enriched variant, log entries go through ILoggingService, and dialogs go
 * through IUserInteractionService. Logging happens before any dialog is awaited, so the exception
 * is recorded even while the user has not yet answered. The CallerMemberName parameters let the
 * log record which method reported the exception without the caller passing it.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.UX.Events.Exception;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Exception
{
    public class ExceptionHelper : IExceptionHelper
    {
        private readonly IErrorMessageCreator _errorMessageCreator;
        private readonly ILoggingService _loggingService;
        private readonly IUserInteractionService _userInteractionService;

        public ExceptionHelper(IErrorMessageCreator errorMessageCreator, ILoggingService loggingService, IUserInteractionService userInteractionService)
        {
            Preconditions.ThrowIfNull(errorMessageCreator, nameof(errorMessageCreator));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            _errorMessageCreator = errorMessageCreator;
            _loggingService = loggingService;
            _userInteractionService = userInteractionService;
        }

        /// <summary>
        /// This event is raised only from LogExceptionAndShowDialog, and only when the user chooses
        /// SendFeedback; handlers receive the original exception.
        /// </summary>
        public event EventHandler<ExceptionEventArgs>? ExcpetionFeedback;

        /// <summary>
        /// Returns a short code where one exists. That is the hardware error identifier, the API
        /// problem-details error code, or the ErrorException's DisplayError identifier (falling
        /// back to its Error identifier). For any other exception it returns the exception message.
        /// </summary>
        public string ExtractErrorIdentifierOrMessage(System.Exception ex)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));

            switch (ex)
            {
                case HardwareException hardwareException:
                    return hardwareException.Error.ErrorIdentifier;

                case ApiUnsuccessfulResponseException apiException when apiException.ProblemDetails != null:
                    return apiException.ProblemDetails.ErrorCode;

                case ErrorException errorException:
                    return errorException.DisplayError != null ? errorException.DisplayError.ErrorIdentifier.ToString() : errorException.Error.ErrorIdentifier.ToString();
            }

            return ex.Message;
        }

        /// <summary>
        /// When no caller is given, the compiler fills in the name of the calling member. An
        /// explicitly passed value, as LogExceptionAndShowDialog does, is used as given.
        /// </summary>
        public void LogException(System.Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));
            Preconditions.ThrowIfNull(caller, nameof(caller));

            _loggingService.LogError(ex, ex.GetLogProperties(), caller, ex.GetLogAttachments());
        }

        public async Task<bool> LogExceptionAndShowDialog(System.Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));
            Preconditions.ThrowIfNull(caller, nameof(caller));

            LogException(ex, caller);

            var errorMessage = _errorMessageCreator.CreateWithEnrichedMessage(ex);
            // SendFeedback is the accept option and Continue the cancel option, so true means the
            // user asked to send feedback.
            var userAgreement = await _userInteractionService.ShowDecision(errorMessage, UserOption.SendFeedback, UserOption.Continue);
            if (userAgreement)
            {
                ExcpetionFeedback?.Invoke(this, new ExceptionEventArgs(ex));
            }

            return userAgreement;
        }

        /// <summary>
        /// This only shows a dialog, without logging, and offers a single Continue option.
        /// </summary>
        public Task ShowDialog(System.Exception ex)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));

            var errorMessage = _errorMessageCreator.CreateWithEnrichedMessage(ex);
            return _userInteractionService.ShowMessage(errorMessage, UserOption.Continue);
        }

        /// <summary>
        /// Unlike LogExceptionAndShowDialog, the caller chooses both options and no feedback event
        /// is raised. The user's decision is returned unchanged.
        /// </summary>
        public Task<bool> LogExceptionAndShowDecisionDialog(System.Exception ex, UserOption acceptOption, UserOption cancelOption, [System.Runtime.CompilerServices.CallerMemberName] string caller = "")
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));
            Preconditions.ThrowIfNull(acceptOption, nameof(acceptOption));
            Preconditions.ThrowIfNull(cancelOption, nameof(cancelOption));
            Preconditions.ThrowIfNull(caller, nameof(caller));

            LogException(ex, caller);

            var errorMessage = _errorMessageCreator.CreateWithEnrichedMessage(ex);
            return _userInteractionService.ShowDecision(errorMessage, acceptOption, cancelOption);
        }
    }
}
