/*
 * Wraps a failure to decrypt a token, pairing a caller-chosen ErrorIdentifier with the underlying
 * cause as the inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Cryptography
{
    public class TokenDecryptionException : ErrorException
    {
        public TokenDecryptionException(ErrorIdentifier identifier, Exception innerException)
            : base(identifier, innerException)
        {
        }
    }
}
