/*
 * Error exception with the fixed identifier APP9001_Backend_AppRegistrationNotAvailable and no
 * inner exception.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.AppRegistration
{
    public class AppRegistrationNotAvailableException : ErrorException
    {
        public AppRegistrationNotAvailableException() 
            : base(ErrorIdentifier.APP9001_Backend_AppRegistrationNotAvailable)
        {
            
        }
    }
}
