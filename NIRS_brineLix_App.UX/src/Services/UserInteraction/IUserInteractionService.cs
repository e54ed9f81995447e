/*
 * Shows messages, accept-or-cancel decisions and string-based selections, each awaited by the
 * caller. ShowDecision returns the choice as a bool. The selection methods accept only reference
 * types and return a SelectionResult, and the cancelable variant takes an extra cancel option.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Selection;

namespace NIRS_brineLix_App.UX.Services.UserInteraction
{
    public interface IUserInteractionService
    {
        Task ShowMessage(Message message, UserOption continueOption);

        Task<bool> ShowDecision(Message message, UserOption acceptOption, UserOption cancelOption);

        Task<SelectionResult<T>> ShowSelectionOptions<T>(string subject, StringBasedSelection<T> selection)
            where T : class;

        Task<SelectionResult<T>> ShowSelectionOptions<T>(string subject, UserOption cancelOption, CancelableStringBasedSelection<T> selection)
            where T : class;
    }
}
