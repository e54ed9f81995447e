/*
 * Sends feedback made of a category, a message and a spectrometer, and returns a
 * FeedbackSenderResult. AdditionalMetadata is set on the sender itself rather than passed to Send.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Models.Contact;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public interface IFeedbackSender
    {
        Dictionary<string, string> AdditionalMetadata { get; set; }

        Task<FeedbackSenderResult> Send(ContactCategory category, string message, NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer);
    }
}
