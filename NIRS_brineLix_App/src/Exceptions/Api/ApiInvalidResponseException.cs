using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;

namespace NIRS_brineLix_App.Exceptions.Api
{
    /// <summary>
    /// Exception type describing an error where the api did not return an expected response.
    /// </summary>
    public class ApiInvalidResponseException : ApiResponseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiInvalidResponseException"/> class.
        /// </summary>
        /// <param name="request">HttpRequest causing this <see cref="ApiInvalidResponseException"/>.</param>
        /// <param name="response">HttpResponse causing this <see cref="ApiInvalidResponseException"/>.</param>
        public ApiInvalidResponseException(HttpRequest request, HttpResponse response)
            : this(request, response, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiInvalidResponseException"/> class.
        /// </summary>
        /// <param name="request">HttpRequest causing this <see cref="ApiInvalidResponseException"/>.</param>
        /// <param name="response">HttpResponse causing this <see cref="ApiInvalidResponseException"/>.</param>
        /// <param name="innerException">Inner exception.</param>
        public ApiInvalidResponseException(HttpRequest request, HttpResponse response, System.Exception innerException)
            : base(ErrorIdentifier.APP3304_Api_InvalidResponse, request, response, innerException)
        {
        }
    }
}
