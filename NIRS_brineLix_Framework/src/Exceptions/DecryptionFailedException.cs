/*
 * Exception for failed decryption: the constructor sets ResourceSource to FrameworkResources and
 * StatusCode to 500 Internal Server Error, so the caller supplies only the identifier and
 * parameters.
 */
using System;
using System.Net;
using NIRS_brineLix_Framework.Localization;

namespace NIRS_brineLix_Framework.Exceptions
{
    [Serializable]
    public class DecryptionFailedException : CustomBaseException
    {
        public DecryptionFailedException(string errorIdentifier, params object[] parameters)
            : base(typeof(FrameworkResources), statusCode: HttpStatusCode.InternalServerError, errorIdentifier: errorIdentifier, parameters: parameters)
        {
        }
    }
}
