/*
 * General resource error whose identifier is chosen entirely by the caller, with an optional inner
 * exception passed straight to ErrorException.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Resource
{
    public class ResourceException : ErrorException
    {
        public ResourceException(ErrorIdentifier errorIdentifier)
            : this (errorIdentifier, null)
        {
        }

        public ResourceException(ErrorIdentifier errorIdentifier, System.Exception innerException)
            : base(errorIdentifier, innerException)
        {
        }
    }
}
