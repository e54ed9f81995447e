/*
 * Sends feedback to the remote feedback service. If the send fails with an error the offline
 * checker accepts, the feedback is stored in the local feedback repository for SyncService to
 * resend later.
 */
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Repositories.Feedback;
using NIRS_brineLix_App.Services.Feedback;
using NIRS_brineLix_App.UX.Services.Offline;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Services.Feedback
{
    public class FeedbackService : IFeedbackService
    {
        private readonly ILocalFeedbackRepository _localFeedbackRepository;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;
        private readonly IRemoteFeedbackService _remoteFeedbackService;

        public FeedbackService(ILocalFeedbackRepository localFeedbackRepository,
            IOfflineProcessingChecker offlineProcessingChecker,
            IRemoteFeedbackService remoteFeedbackService)
        {
            _localFeedbackRepository = localFeedbackRepository;
            _offlineProcessingChecker = offlineProcessingChecker;
            _remoteFeedbackService = remoteFeedbackService;
        }

        public async Task<FeedbackSenderResult> SendFeedback(NIRS_brineLix_App.Models.Feedback.Feedback feedback)
        {
            try
            {
                return await _remoteFeedbackService.SendFeedback(feedback);
            }
            catch (Exception e)
            {
                // Any other exception is rethrown here, so only circuit-open failures within the
                // token's time range reach the local store.
                _offlineProcessingChecker.ThrowIfNotHandleOffline(e);

                _localFeedbackRepository.Store(feedback);

                // Every locally stored feedback yields a result built from the same fixed flags.
                return new FeedbackSenderResult(true, false);
            }
        }
    }
}
