/*
 * Composes an email from a message for any number of recipients passed as params.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;

namespace NIRS_brineLix_App.Services.DeviceApplications {

    public interface IEmail {
        Task Compose(Message message, params string[] recipients);
    }

}
