/*
 * Reports that no internet connection is available; both constructors map to
 * APP0201_Connectivity_InternetUnavailable, and the parameterless one passes no inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Connectivity
{
    public class InternetUnavailableException : ErrorException
    {
        public InternetUnavailableException() : this(null)
        {
        }

        public InternetUnavailableException(Exception innerException)
            : base(ErrorIdentifier.APP0201_Connectivity_InternetUnavailable, innerException)
        {
        }
    }
}
