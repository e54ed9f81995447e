/*
 * Sends a measurement bundle to the remote "enduser/measurement" endpoint and returns the bundle
 * the server sends back, so the evaluation happens on the server.
 */
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Services.Api;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.Bundle
{
    public class RemoteMeasurementBundleService : IRemoteMeasurementBundleService, IBundleService
    {
        private readonly IApiService _apiService;

        /// <summary>
        /// Inits Remote service.
        /// </summary>
        public RemoteMeasurementBundleService(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            _apiService = apiService;
        }

        /// <summary>
        /// Calls Remote service to evaluate the bundle
        /// </summary>
        public async Task<NirsBundle> EvaluateBundle(NirsBundle bundle)
        {
            Preconditions.ThrowIfNull(bundle, nameof(bundle));

            // Posts with silent authentication and returns the server's response as the result;
            // the argument is not modified here, and because nothing is caught, any request
            // failure reaches the caller.
            var processedBundle = await _apiService.Post<NirsBundle, NirsBundle>(bundle, new ApiUriBuilder("enduser/measurement"), AuthenticationMode.Silent);
            return processedBundle;
        }
    }
}
