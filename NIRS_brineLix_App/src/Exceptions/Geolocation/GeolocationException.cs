/*
 * Reports a missing GPS location: the public constructors fix the error to APP0931 with an
 * optional inner exception. The protected ones let derived geolocation exceptions pass their own
 * identifier through to ErrorException.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Geolocation
{
    public class GeolocationException : ErrorException
    {
        public GeolocationException()
            : this (null)
        {
        }

        public GeolocationException(System.Exception inner)
            : base(ErrorIdentifier.APP0931_Platform_NoGpsLocation, inner)
        {
        }

        protected GeolocationException(ErrorIdentifier errorIdentifier)
            : this(errorIdentifier, null)
        {
        }

        protected GeolocationException(ErrorIdentifier errorIdentifier, System.Exception innerException)
            : base(errorIdentifier, innerException)
        {
        }
    }
}
