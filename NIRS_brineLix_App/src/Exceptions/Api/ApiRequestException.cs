using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;

namespace NIRS_brineLix_App.Exceptions.Api
{
    /// <summary>
    /// Exception type describing an error due to the api request.
    /// </summary>
    public class ApiRequestException : ApiException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiRequestException"/> class.
        /// </summary>
        /// <param name="request">HttpRequest causing this <see cref="ApiRequestException"/>.</param>
        public ApiRequestException(HttpRequest request)
            : this(request, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiRequestException"/> class.
        /// </summary>
        /// <param name="request">HttpRequest causing this <see cref="ApiRequestException"/>.</param>
        /// <param name="innerException">Inner exception.</param>
        public ApiRequestException(HttpRequest request, System.Exception innerException)
            : base(ErrorIdentifier.APP3302_Api_Request, request, innerException)
        {
        }
    }
}
