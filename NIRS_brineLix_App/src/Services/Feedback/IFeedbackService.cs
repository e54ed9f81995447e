/*
 * Sends a Feedback object asynchronously and returns a FeedbackSenderResult.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Feedback;

namespace NIRS_brineLix_App.Services.Feedback {

    public interface IFeedbackService {
        Task<FeedbackSenderResult> SendFeedback(Models.Feedback.Feedback feedback);
    }

}
