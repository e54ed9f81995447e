/*
 * Wraps Android location checks and Xamarin.Essentials geolocation. One method reports whether any
 * location provider is on. The other fetches a single best-accuracy fix and turns platform
 * failures into the app's geolocation exception types.
 */
using NIRS_brineLix_App.Exceptions.Geolocation;
using NIRS_brineLix_App.Models.Geolocation;
using NIRS_brineLix_App.Services.Geolocator;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Geolocation = NIRS_brineLix_App.Models.Geolocation.Geolocation;
using IGeolocator = NIRS_brineLix_App.Services.Geolocator.IGeolocator;

namespace NIRS_brineLix_App.Platform.Devices.Sensors
{
    public class Geolocator : IGeolocator
    {
        public async Task<bool> IsLocationEnabled()
        {
            var locationManager = Xamarin.Essentials.Platform.AppContext.GetSystemService(Android.Content.Context.LocationService) as Android.Locations.LocationManager;

            if (locationManager is null)
            {
                return await Task.FromResult(false);
            }

            // Either provider is enough: GPS off with network location on still returns true.
            var gpsEnabled = locationManager.IsProviderEnabled(Android.Locations.LocationManager.GpsProvider);
            var networkEnabled = locationManager.IsProviderEnabled(Android.Locations.LocationManager.NetworkProvider);

            return await Task.FromResult(gpsEnabled || networkEnabled);
        }

        public async Task<Geolocation> GetLocation(TimeSpan timeout, CancellationToken cancellationToken)
        {
            try
            {
                var location = await Xamarin.Essentials.Geolocation.GetLocationAsync(
                    new GeolocationRequest(GeolocationAccuracy.Best, timeout),
                    cancellationToken);

                // A null fix from the platform is passed on as null rather than treated as an
                // error.
                return location is null ? null : new Geolocation(location.Latitude, location.Longitude);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                throw GetGeolocationException(ex);
            }
        }

        private static GeolocationException GetGeolocationException(Exception ex)
        {
            // Each Essentials exception type gets its matching subclass, and anything else becomes
            // the base GeolocationException, so callers can always catch the base type.
            return ex switch
            {
                FeatureNotSupportedException _ => new GeolocationNotSupportedException(ex),
                FeatureNotEnabledException _ => new GeolocationNotEnabledException(ex),
                PermissionException _ => new GeolocationPermissionException(ex),
                _ => new GeolocationException(ex)
            };
        }
    }
}
