/*
 * Service authentication error tagged APP3299_Authentication_InteractionRequired; through its
 * service base it still logs the MSAL error code and status code.
 */
using Microsoft.Identity.Client;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Authentication
{
    public class AuthenticationInteractionRequiredException : AuthenticationServiceException
    {
        public AuthenticationInteractionRequiredException(MsalServiceException msalServiceException)
            : base(ErrorIdentifier.APP3299_Authentication_InteractionRequired, msalServiceException)
        {
            
        }
    }
}
