/*
 * Turns an exception into a Message, either plainly or with an enriched text that can optionally
 * leave space on top.
 */
using NIRS_brineLix_App.Models.Message;

namespace NIRS_brineLix_App.UX.Helpers.Exception
{
    public interface IErrorMessageCreator
    {
        Message Create(System.Exception ex);

        Message CreateWithEnrichedMessage(System.Exception ex, bool hasSpaceOnTop = false);
    }
}
