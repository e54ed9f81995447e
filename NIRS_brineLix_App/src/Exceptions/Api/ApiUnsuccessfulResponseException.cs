/*
 * Exception for an API call that returned an unsuccessful response, optionally with parsed problem
 * details. The error identifier is chosen from the HTTP status code before the base constructor
 * runs, and Message prefers the problem details' error code.
 */
using System;
using System.Net;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;

namespace NIRS_brineLix_App.Exceptions.Api
{
    public class ApiUnsuccessfulResponseException : ApiResponseException
    {       
        public ApiUnsuccessfulResponseException(HttpRequest request, HttpResponse response, ApiProblemDetails problemDetails)
            : this(request, response, problemDetails, null)
        {

        }

        public ApiUnsuccessfulResponseException(HttpRequest request, HttpResponse response, ApiProblemDetails problemDetails, Exception innerException)
            : base(ErrorIdentifierFor(response), request, response, innerException)
        {
            // Not null-checked; Message copes with a null ProblemDetails.
            ProblemDetails = problemDetails;
        }

        /// <summary>
        /// Falls back to the base message when ErrorCode is null, empty or whitespace, for example
        /// "  ".
        /// </summary>
        public override string Message => string.IsNullOrWhiteSpace(ProblemDetails?.ErrorCode)
            ? base.Message
            : ProblemDetails.ErrorCode;

        public ApiProblemDetails ProblemDetails { get; }

        private static ErrorIdentifier ErrorIdentifierFor(HttpResponse response)
        {
            // The null-conditional chain sends a null response or message to the default case. For
            // example, 503 gives APP3503, 504 gives APP3504, and any other status, 500 included,
            // gives APP3300.
            switch (response?.Message?.StatusCode)
            {
                case HttpStatusCode.ServiceUnavailable:
                    return ErrorIdentifier.APP3503_ApiServer_ServiceUnavailable;
                case HttpStatusCode.GatewayTimeout:
                    return ErrorIdentifier.APP3504_ApiServer_GatewayTimeout;
                default:
                    return ErrorIdentifier.APP3300_Api_Unknown;
            }
        }
    }
}
