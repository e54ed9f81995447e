using System.Net.Http;

using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;

namespace NIRS_brineLix_App.Exceptions.Api
{
    /// <summary>
    /// Exception type describing an error where the api request timed out.
    /// </summary>
    public class ApiTimeoutException : ApiException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiTimeoutException"/> class.
        /// </summary>
        /// <param name="request">HttpRequest causing this <see cref="ApiTimeoutException"/>.</param>
        public ApiTimeoutException(HttpRequest request)
            : this(request, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiTimeoutException"/> class.
        /// </summary>
        /// <param name="request">HttpRequest causing this <see cref="ApiTimeoutException"/>.</param>
        /// <param name="innerException">Inner exception.</param>
        public ApiTimeoutException(HttpRequest request, System.Exception innerException)
            : base(ErrorIdentifierFor(request), request, innerException)
        {
        }

        /// <summary>
        /// This runs before the base constructor, so request may still be null here. The
        /// null-conditional access lets it fall through to the generic code, and ApiException's own
        /// null check then rejects the request.
        /// </summary>
        private static ErrorIdentifier ErrorIdentifierFor(HttpRequest request)
        {
            HttpMethod method = request?.Message?.Method;
            // HttpMethod's == compares method names, so a separately created HttpMethod("GET")
            // also matches.
            if (method == HttpMethod.Get)
            {
                return ErrorIdentifier.APP3311_Api_Timeout_Get;
            }
            if (method == HttpMethod.Post)
            {
                return ErrorIdentifier.APP3312_Api_Timeout_Post;
            }
            if (method == HttpMethod.Put)
            {
                return ErrorIdentifier.APP3313_Api_Timeout_Put;
            }
            if (method == HttpMethod.Delete)
            {
                return ErrorIdentifier.APP3314_Api_Timeout_Delete;
            }
            // Other methods such as PATCH or HEAD, and a missing request or message, get the
            // generic timeout code.
            return ErrorIdentifier.APP3310_Api_Timeout;
        }
    }
}
