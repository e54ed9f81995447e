using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Api
{
    /// <summary>
    /// Base exception type describing api errors.
    /// </summary>
    public abstract class ApiException : ErrorException, ILogPropertiesPopulator, ILogAttachmentsPopulator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiException"/> class.
        /// </summary>
        /// <param name="identifier">Identifier for this <see cref="ApiException"/>.</param>
        /// <param name="request">HttpRequest causing this <see cref="ApiException"/>.</param>
        protected ApiException(ErrorIdentifier identifier, HttpRequest request)
            : this(identifier, request, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiException"/> class.
        /// </summary>
        /// <param name="identifier">Identifier for this <see cref="ApiException"/>.</param>
        /// <param name="request">HttpRequest causing this <see cref="ApiException"/>.</param>
        /// <param name="innerException">Inner exception.</param>
        protected ApiException(ErrorIdentifier identifier, HttpRequest request, System.Exception innerException)
            : base(identifier, innerException)
        {
            // Request must not be null. Both Populate methods dereference it without checking, so
            // rejecting null here keeps logging from throwing later.
            Preconditions.ThrowIfNull(request, "request");

            Request = request;
        }

        /// <summary>
        /// Gets the request causing this <see cref="ApiException"/>.
        /// </summary>
        public HttpRequest Request { get; }

        #region ILogPropertiesPopulator implementation
        /// <summary>
        /// Populates <see cref="LogProperties"/> for logging purpose of this <see cref="ApiException"/>.
        /// </summary>
        /// <param name="logProperties"><see cref="LogProperties"/> object which will be populated.</param>
        public virtual void Populate(LogProperties logProperties)
        {
            logProperties.AddHttpRequestMessage(Request.Message);
        }

        /// <summary>
        /// Populates <see cref="LogAttachment"/>s for logging purpose of this <see cref="ApiException"/>.
        /// </summary>
        /// <param name="logAttachments"><see cref="LogAttachment"/> object which will be populated</param>
        public virtual void Populate(AddOnlyCollection<LogAttachment> logAttachments)
        {
            // A request without a body adds no attachment. Any present body is always attached
            // under the fixed name "request.json".
            if (Request.Content != null)
            {
                logAttachments.Add(new TextLogAttachment(Request.Content, "request.json"));
            }
        }
        #endregion ILogPropertiesPopulator implementation
    }
}
