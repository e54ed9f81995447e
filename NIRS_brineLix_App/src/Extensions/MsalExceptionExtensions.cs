/*
 * Translates MSAL exceptions into the app's authentication exceptions, picking the exception type
 * and error identifier from the exception's class and its ErrorCode string.
 */
using NIRS_brineLix_App.Exceptions.Authentication;
using NIRS_brineLix_App.Models.Error;
using Microsoft.Identity.Client;

namespace NIRS_brineLix_App.Extensions
{
    public static class MsalExceptionExtensions
    {
        public static AuthenticationException ToAuthenticationException(this MsalException @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // Case order matters: MsalUiRequiredException derives from MsalServiceException, so it
            // must be tested first, and the filtered client case must come before the general
            // client case.
            switch (@this)
            {
                case MsalUiRequiredException msalUiRequiredException:
                    return new AuthenticationInteractionRequiredException(msalUiRequiredException);
                // Only the exact code authentication_canceled gets the canceled identifier; the
                // string comparison is ordinal and case-sensitive.
                case MsalClientException msalClientException
                    when @this.ErrorCode == "authentication_canceled":
                    return new AuthenticationClientException(ErrorIdentifier.APP3101_Authentication_Canceled, msalClientException);
                case MsalClientException msalClientException:
                    return new AuthenticationClientException(msalClientException);
                case MsalServiceException msalServiceException:
                {
                    // A failed token refresh becomes the same interaction-required exception as a
                    // UI-required error. Timeouts and service outages get their own identifiers,
                    // and any other code gets a generic service exception.
                    switch (@this.ErrorCode)
                    {
                        case "failed_to_refresh_token":
                            return new AuthenticationInteractionRequiredException(msalServiceException);
                        case "request_timeout":
                            return new AuthenticationServiceException(ErrorIdentifier.APP3102_Authentication_Timeout, msalServiceException);
                        case "service_not_available":
                            return new AuthenticationServiceException(ErrorIdentifier.APP3201_Authentication_ServiceUnavailable, msalServiceException);
                        default:
                            return new AuthenticationServiceException(msalServiceException);
                    }
                }
                // Any other MsalException subtype ends up as a plain AuthenticationException.
                default:
                    return new AuthenticationException(@this);
            }
        }
    }
}
