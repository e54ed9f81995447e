/*
 * Exception for backend data that failed validation; the caller picks the ErrorIdentifier, and its
 * text becomes the message.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Backend
{
    public class BackendDataValidationException : ErrorException
    {
        public BackendDataValidationException(ErrorIdentifier errorIdentifier) : base(errorIdentifier)
        {
        }
    }
}
