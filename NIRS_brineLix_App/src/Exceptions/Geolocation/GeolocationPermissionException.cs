/*
 * Geolocation error for missing location permission, fixed to APP0932_Platform_NoGpsPermission;
 * one constructor wraps the underlying cause and the other passes none.
 */
using System;
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Geolocation
{
    public class GeolocationPermissionException : GeolocationException
    {
        public GeolocationPermissionException() : this(null)
        {
        }

        public GeolocationPermissionException(Exception innerException)
            : base(ErrorIdentifier.APP0932_Platform_NoGpsPermission, innerException)
        {
        }
    }
}
