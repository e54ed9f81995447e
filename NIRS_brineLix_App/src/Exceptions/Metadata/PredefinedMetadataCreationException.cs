/*
 * Failure while creating predefined metadata; the caller passes the ErrorIdentifier, and it
 * becomes the message.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Metadata
{
    public class PredefinedMetadataCreationException : ErrorException
    {
        public PredefinedMetadataCreationException(ErrorIdentifier errorIdentifier) : base(errorIdentifier)
        {
        }
    }
}
