/*
 * Signals an email-related platform failure under APP0922_Platform_Email; the parameterless
 * constructor passes no inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.DeviceApplications
{
    public class EmailException : ErrorException
    {
        public EmailException() : this(null)
        {
        }

        public EmailException(Exception innerException)
            : base(ErrorIdentifier.APP0922_Platform_Email, innerException)
        {
        }
    }
}
