/*
 * Configures a strategic-reset circuit breaker for API calls. It passes the reset strategy, a one,
 * a five-second span and the logger to the base class, together with a filter. The filter decides
 * which exceptions the breaker counts as API or connectivity failures.
 */
using System;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Authentication;
using NIRS_brineLix_App.Exceptions.Connectivity;
using NIRS_brineLix_App.Models.Resilience;
using NIRS_brineLix_App.Services.Logging;

namespace NIRS_brineLix_App.Services.Api
{
    public class ApiCircuitBreaker : StrategicResetCircuitBreaker
    {
        public ApiCircuitBreaker(ICircuitResetStrategy resetStrategy, ILoggingService loggingService)
            : base(resetStrategy, ShouldHandleException, 1, TimeSpan.FromSeconds(5), loggingService)
        {
        }

        /// <summary>
        /// Connectivity, authentication-request, request, timeout and invalid-response exceptions
        /// always count. Authentication-service and unsuccessful-response exceptions count only
        /// when their status code is strictly between 500 and 600. For example, 503 counts, while
        /// 500 and any 4xx code return false.
        /// </summary>
        private static bool ShouldHandleException(Exception ex)
        {
            switch (ex)
            {
                case InternetUnavailableException _:
                case AuthenticationRequestException _:
                case AuthenticationServiceException authEx when authEx.StatusCode > 500 && authEx.StatusCode < 600:
                case ApiRequestException _:
                case ApiTimeoutException _:
                case ApiInvalidResponseException _:
                case ApiUnsuccessfulResponseException apiEx when (int)apiEx.Response.Message.StatusCode > 500 && (int)apiEx.Response.Message.StatusCode < 600:
                    return true;
                default:
                    return false;
            }
        }
    }
}
