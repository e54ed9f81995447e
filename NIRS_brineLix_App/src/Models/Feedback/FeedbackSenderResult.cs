/*
 * Reports the outcome of sending feedback as two flags: whether it was processed successfully and
 * whether it reached the backend.
 */
namespace NIRS_brineLix_App.Models.Feedback
{
    public class FeedbackSenderResult
    {
        public FeedbackSenderResult(bool successfulProcessed, bool wasTransmittedToBackend)
        {
            SuccessfulProcessed = successfulProcessed;
            WasTransmittedToBackend = wasTransmittedToBackend;
        }

        public bool SuccessfulProcessed { get; }

        public bool WasTransmittedToBackend { get; }
    }
}
