/*
 * Wraps an MSAL exception as an app error and feeds it to logging. The MSAL error code goes into
 * the log properties, and the exception's JSON form becomes an attachment. Message and ErrorCode
 * are read straight from the wrapped exception, not from the base.
 */
using Microsoft.Identity.Client;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Authentication
{
    public class AuthenticationException : ErrorException, ILogPropertiesPopulator, ILogAttachmentsPopulator
    {
        private readonly MsalException _msalException;
        
        public AuthenticationException(MsalException msalException) 
            : this(ErrorIdentifier.APP3000_Authentication, msalException)
        {
            
        }

        protected AuthenticationException(ErrorIdentifier identifier, MsalException msalException) 
            : base(identifier, msalException)
        {
            Preconditions.ThrowIfNull(msalException, nameof(msalException));

            _msalException = msalException;
        }
        
        public override string Message => _msalException.Message;
        
        public string ErrorCode => _msalException.ErrorCode;
        
        /// <summary>
        /// Virtual so subclasses can add fields; AuthenticationServiceException calls this first
        /// and then appends the status code.
        /// </summary>
        public virtual void Populate(LogProperties logProperties)
        {
            logProperties.AddErrorCode(ErrorCode);                
        }

        /// <summary>
        /// Not virtual, so every subclass produces the same single attachment, msalException.json.
        /// </summary>
        public void Populate(AddOnlyCollection<LogAttachment> logAttachments)
        {
            logAttachments.Add(new TextLogAttachment(_msalException.ToJsonString(), "msalException.json"));
        }
    }
}
