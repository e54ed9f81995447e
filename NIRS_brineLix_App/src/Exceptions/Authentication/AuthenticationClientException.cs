/*
 * Authentication error wrapping an MSAL client-side exception. The one-argument constructor uses
 * APP3100_Authentication_Client, while the two-argument one lets callers choose another
 * identifier.
 */
using Microsoft.Identity.Client;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Authentication
{

    public class AuthenticationClientException : AuthenticationException
    {
        public AuthenticationClientException(MsalClientException msalClientException)
            : this(ErrorIdentifier.APP3100_Authentication_Client, msalClientException)
        {

        }

        public AuthenticationClientException(ErrorIdentifier identifier, MsalClientException msalClientException)
            : base(identifier, msalClientException)
        {

        }
    }
}
