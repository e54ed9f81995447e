/*
 * Logs exceptions, optionally showing a plain dialog or a decision dialog with accept and cancel
 * options, and extracts an error identifier or message from an exception. Each logging method
 * takes the caller's member name, which the compiler fills in through CallerMemberName when the
 * argument is omitted, so callers usually leave it out.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Events.Exception;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Exception
{
    public interface IExceptionHelper
    {
        event EventHandler<ExceptionEventArgs> ExcpetionFeedback;

        string ExtractErrorIdentifierOrMessage(System.Exception ex);

        void LogException(System.Exception ex, [CallerMemberName] string caller = "");

        Task<bool> LogExceptionAndShowDialog(System.Exception ex, [CallerMemberName] string caller = "");

        Task<bool> LogExceptionAndShowDecisionDialog(System.Exception ex, UserOption acceptOption, UserOption cancelOption, [CallerMemberName] string caller = "");
    }
}
