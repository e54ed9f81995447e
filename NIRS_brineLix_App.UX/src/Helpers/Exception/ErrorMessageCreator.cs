/*
 * Turns an exception into a user-facing Message with a subject and a body. Create picks the text
 * by testing the exception's runtime type against the switch cases from top to bottom, and the
 * first match wins. CreateWithEnrichedMessage calls Create and keeps its subject, then adds a
 * timestamp and, when someone is logged in, the current user's identity to the body. The backend's
 * development-stage flag decides whether raw technical detail or a localized generic text is
 * shown.
 */
using System;
using System.Text;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.DataEvaluation;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRS_brineLix_App.UX.Helpers.Exception
{
    public class ErrorMessageCreator : IErrorMessageCreator
    {
        private readonly IBackendHelper _backendHelper;
        private readonly IUserManager _userManager;

        public ErrorMessageCreator(IBackendHelper backendHelper, IUserManager userManager)
        {
            Preconditions.ThrowIfNull(backendHelper, nameof(backendHelper));
            Preconditions.ThrowIfNull(userManager, nameof(userManager));

            _backendHelper = backendHelper;
            _userManager = userManager;
        }

        public Message Create(System.Exception ex)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));

            switch (ex)
            {
                case DataEvaluationException dataEvaluationException:
                    return new Message
                    (
                        AppResources.Error_DataEvaluation_Unknown_Title,
                        dataEvaluationException.Error.ErrorMessage
                    );

                case HardwareException hardwareException:
                    return new Message
                    (
                        AppResources.Error_Hardware_Unknown_Title,
                        hardwareException.Error.ErrorMessage
                    );

                // The when guard means an API exception without ProblemDetails skips this case and
                // drops to the later cases. In the development stage, a non-null raw response body
                // is shown as is. Otherwise the problem details are formatted with DisplayError,
                // falling back to Error when DisplayError is null.
                case ApiUnsuccessfulResponseException apiException when apiException.ProblemDetails != null:
                    return new Message
                    (
                        AppResources.Error_Api_Title,
                        _backendHelper.IsDevelopmentStage && apiException.Response.Content != null
                            ? apiException.Response.Content
                            : apiException.ProblemDetails.GetDisplayString(apiException.DisplayError ?? apiException.Error)
                    );

                case ErrorException errorException:
                    // DisplayError takes priority over Error whenever it is set, and either one
                    // supplies a complete Message.
                    return errorException.DisplayError != null ? errorException.DisplayError.GetErrorMessage() : errorException.Error.GetErrorMessage();
            }

            // This is the fallback when no case matched. In the development stage the subject is
            // the exception's full type name and the body is its message; otherwise the generic
            // unknown-error message is used.
            return _backendHelper.IsDevelopmentStage
                ? new Message(ex.GetType().ToString(), ex.Message)
                : Error.Unknown.GetErrorMessage();
        }

        public Message CreateWithEnrichedMessage(System.Exception ex, bool hasSpaceOnTop = false)
        {
            Preconditions.ThrowIfNull(ex, nameof(ex));

            var baseMessage = Create(ex);
            var stringBuilder = new StringBuilder();
            // When hasSpaceOnTop is true, an empty line and a dashed separator line are placed
            // before the body, to set it apart from whatever text precedes it.
            if (hasSpaceOnTop)
            {
                stringBuilder
                    .AppendLine("")
                    .AppendLine("---------------------------");
            }
            stringBuilder
                .AppendLine(baseMessage.Body)
                .Append("Timestamp: ").Append(DateTimeOffset.Now);

            var user = _userManager.CurrentUser;
            if (user != null)
            {
                // AppendLine comes first because the timestamp line was left open. For example,
                // body "X" becomes "X", then "Timestamp: …", then "User: …", each on its own line.
                stringBuilder.AppendLine().Append("User: ").Append(user.UserIdentity);
            }

            return new Message(baseMessage.Subject, stringBuilder.ToString());
        }
    }
}
