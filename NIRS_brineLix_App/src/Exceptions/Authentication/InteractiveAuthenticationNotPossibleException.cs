/*
 * Error exception whose identifier is chosen by the caller; it adds no data or logging hooks of
 * its own.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Authentication
{
    public class InteractiveAuthenticationNotPossibleException : ErrorException
    {
        public InteractiveAuthenticationNotPossibleException(ErrorIdentifier identifier) 
            : base(identifier)
        {
            
        }
    }
}
