/*
 * Signals a browser-related platform failure under APP0921_Platform_Browser; the parameterless
 * constructor passes no inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.DeviceApplications
{
    public class BrowserException : ErrorException
    {
        public BrowserException() : this(null)
        {
        }

        public BrowserException(Exception innerException)
            : base(ErrorIdentifier.APP0921_Platform_Browser, innerException)
        {
        }
    }
}
