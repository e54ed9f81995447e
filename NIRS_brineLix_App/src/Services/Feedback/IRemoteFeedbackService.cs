namespace NIRS_brineLix_App.Services.Feedback
{
    public interface IRemoteFeedbackService : IFeedbackService
    {
    }
}
