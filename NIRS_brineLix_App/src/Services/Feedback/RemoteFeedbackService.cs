/*
 * Sends user feedback to the backend by posting it to the end-user feedback endpoint with silent
 * authentication.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Services.Api;

namespace NIRS_brineLix_App.Services.Feedback
{
    /// <summary>
    ///     Remote implementation of the feedback service. The feedback objects are sent to a remote backend.
    /// </summary>
    public class RemoteFeedbackService : IRemoteFeedbackService, IFeedbackService
    {
        private readonly IApiService _apiService;

        public RemoteFeedbackService(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        /// <inheritdoc />
        public async Task<FeedbackSenderResult> SendFeedback(Models.Feedback.Feedback feedback)
        {
            Preconditions.ThrowIfNull(feedback, nameof(feedback));

            // Errors from the post propagate to the caller, so the result below is reached only
            // after the post completes.
            await _apiService.Post(feedback, new ApiUriBuilder("enduser/feedback"), AuthenticationMode.Silent);

            // Both result flags are always true here, since any failure has already thrown.
            return new FeedbackSenderResult(true, true);
        }
    }
}
