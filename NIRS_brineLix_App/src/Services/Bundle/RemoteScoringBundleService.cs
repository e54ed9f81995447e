/*
 * Sends a NIRS bundle to the backend scoring endpoint and returns the bundle the API sends back.
 * Authentication uses silent mode, and exceptions are not caught here.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Services.Api;

namespace NIRS_brineLix_App.Services.Bundle
{
	public class RemoteScoringBundleService : IRemoteScoringBundleService
    {
        private readonly IApiService _apiService;

        public RemoteScoringBundleService(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

			_apiService = apiService;
        }

		public async Task<NirsBundle> EvaluateBundle(NirsBundle bundle)
		{
            Preconditions.ThrowIfNull(bundle, nameof(bundle));

            // The same bundle type is used for request and response, so the result is a new object
            // from the API rather than the argument.
            return await _apiService.Post<NirsBundle, NirsBundle>(
                bundle,
                new ApiUriBuilder("enduser/nirsScoring"),
                AuthenticationMode.Silent);
		}
	}
}
