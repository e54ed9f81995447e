/*
 * Prepares a mail from a message for any number of recipients, or a support mail that needs no
 * input.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public interface IMailPreparer
    {
        Task PrepareMail(Message message, params string[] recipients);

        Task PrepareSupportMail();
    }
}
