/*
 * Wraps a failure to decrypt a manifest, keeping a caller-chosen ErrorIdentifier and the
 * underlying cause as the inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Cryptography
{
    public class ManifestDecryptionException : ErrorException
    {
        public ManifestDecryptionException(ErrorIdentifier identifier, Exception innerException)
            : base(identifier, innerException)
        {
        }
    }
}
