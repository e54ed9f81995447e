/*
 * Geolocation error for location services that are not activated, fixed to
 * APP0933_Platform_NoGpsActivated; the inner exception is optional.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Geolocation
{
    public class GeolocationNotEnabledException : GeolocationException
    {
        public GeolocationNotEnabledException() : this(null)
        {
        }

        public GeolocationNotEnabledException(Exception innerException)
            : base(ErrorIdentifier.APP0933_Platform_NoGpsActivated, innerException)
        {
        }
    }
}
