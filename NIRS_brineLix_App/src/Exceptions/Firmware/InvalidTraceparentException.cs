/*
 * Raised for an invalid traceparent value, always under APP0305_Http_InvalidTraceparent; the
 * optional inner exception records what caused it.
 */
using System;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Firmware
{
    public class InvalidTraceparentException : ErrorException
    {
        public InvalidTraceparentException() : this(null)
        {
        }

        public InvalidTraceparentException(Exception innerException)
            : base(ErrorIdentifier.APP0305_Http_InvalidTraceparent, innerException)
        {
        }
    }
}
