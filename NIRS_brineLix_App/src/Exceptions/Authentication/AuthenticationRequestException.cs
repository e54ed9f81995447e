/*
 * Authentication error for a failed HTTP request, tagged APP3001_Authentication_Request, that logs
 * the request exception as a text attachment.
 */
using System.Net.Http;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Authentication
{
    public class AuthenticationRequestException : ErrorException, ILogAttachmentsPopulator
    {
        public AuthenticationRequestException(HttpRequestException httpRequestException)
            : base(ErrorIdentifier.APP3001_Authentication_Request, httpRequestException)
        {

        }

        public void Populate(AddOnlyCollection<LogAttachment> logAttachments)
        {
            // Exception.ToString gives the type, message and stack trace; with no inner exception,
            // the attachment content is null.
            logAttachments.Add(new TextLogAttachment(InnerException?.ToString(), "httpRequestException.txt"));
        }
    }
}
