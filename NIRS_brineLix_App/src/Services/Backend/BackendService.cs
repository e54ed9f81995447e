/*
 * Calls two unauthenticated backend endpoints through the API service. One reads the backend
 * version and the other registers the app. Version lookup failures are logged and hidden, while
 * registration failures reach the caller.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Logging;

namespace NIRS_brineLix_App.Services.Backend
{
    public class BackendService : IBackendService
    {
        private readonly IApiService _apiService;
        private readonly ILoggingService _loggingService;

        public BackendService(IApiService apiService, ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

			_apiService = apiService;
            _loggingService = loggingService;
        }

        public async Task<BackendVersion> GetBackendVersion()
        {
            try
            {
                var uriBuilder = new ApiUriBuilder("general/version");
                return await _apiService.Get<BackendVersion>(
                    uriBuilder,
                    AuthenticationMode.None);
            }
            catch (Exception ex)
            {
                // Any exception, including a circuit-breaker rejection, ends here. Callers must
                // therefore treat null as "version unknown".
                _loggingService.LogError(ex, null, nameof(GetBackendVersion));
                return null;
            }
        }

        public Task RegisterApp(AppRegistration appRegistration)
        {
            Preconditions.ThrowIfNull(appRegistration, nameof(appRegistration));

            // No catch: request and API exceptions propagate to the caller's awaited task.
            return _apiService.Post(
                appRegistration,
                new ApiUriBuilder("enduser/app"),
                AuthenticationMode.None);
        }
    }
}
