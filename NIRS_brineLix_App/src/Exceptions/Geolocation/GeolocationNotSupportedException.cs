/*
 * Geolocation error for a device without location support, fixed to APP0934_Platform_NoGpsSupport;
 * the parameterless constructor supplies no inner exception.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Geolocation
{
    public class GeolocationNotSupportedException : GeolocationException
    {
        public GeolocationNotSupportedException() : this(null)
        {
        }

        public GeolocationNotSupportedException(Exception innerException)
            : base(ErrorIdentifier.APP0934_Platform_NoGpsSupport, innerException)
        {
        }
    }
}
