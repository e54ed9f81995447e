/*
 * Base for API exceptions that carry the HTTP response as well as the request held by
 * ApiException. Both Populate overrides call the base first, so whatever the base records comes
 * before the response data.
 */
using System;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Http;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Api
{
    public abstract class ApiResponseException : ApiException
    {
        protected ApiResponseException(ErrorIdentifier identifier, HttpRequest request, HttpResponse response)
            : this(identifier, request, response, null)
        {

        }

        protected ApiResponseException(ErrorIdentifier identifier, HttpRequest request, HttpResponse response, Exception innerException)
            : base(identifier, request, innerException)
        {
            // Runs after the base constructor has taken the identifier, request and inner
            // exception.
            Preconditions.ThrowIfNull(response, nameof(response));

            Response = response;
        }

        public HttpResponse Response { get; }

        public override void Populate(LogProperties logProperties)
        {
            base.Populate(logProperties);

            logProperties.AddHttpResponseMessage(Response.Message);
        }

        public override void Populate(AddOnlyCollection<LogAttachment> logAttachments)
        {
            base.Populate(logAttachments);

            // Skipped only when the body is null; an empty string still yields an attachment named
            // response.json.
            if (Response.Content != null)
                logAttachments.Add(new TextLogAttachment(Response.Content, "response.json"));
        }
    }
}
