/*
 * Authentication error for MSAL service exceptions that also logs the HTTP status code reported by
 * the service. The base keeps the same object only as an MsalException, so this class holds a
 * second, typed reference in order to read StatusCode.
 */
using Microsoft.Identity.Client;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Authentication
{
    public class AuthenticationServiceException : AuthenticationException, ILogPropertiesPopulator
    {
        private readonly MsalServiceException _msalServiceException;

        public AuthenticationServiceException(MsalServiceException msalServiceException)
            : this(ErrorIdentifier.APP3200_Authentication_Service, msalServiceException)
        {

        }
        
        public AuthenticationServiceException(ErrorIdentifier identifier, MsalServiceException msalServiceException)
            : base(identifier, msalServiceException)
        {
            Preconditions.ThrowIfNull(msalServiceException, nameof(msalServiceException));

            _msalServiceException = msalServiceException;
        }
        
        public int StatusCode => _msalServiceException.StatusCode;

        /// <summary>
        /// The base adds the error code first, then the status code is appended; both come from the
        /// same wrapped exception.
        /// </summary>
        public override void Populate(LogProperties logProperties)
        {
            base.Populate(logProperties);

            logProperties.AddStatusCode(StatusCode);
        }
    }
}
