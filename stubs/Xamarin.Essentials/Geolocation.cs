// Stand-in for Xamarin.Essentials.Geolocation: the position NIRS_LOCATION gives as "latitude,longitude"; without
// one the phone's location is off (FeatureNotEnabledException).
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }

        public TimeSpan Timeout { get; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message)
        {
        }
    }

    public static class Geolocation
    {
        public static async Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            if (await new Permissions.LocationWhenInUse().CheckStatusAsync() != PermissionStatus.Granted)
                throw new PermissionException("LocationWhenInUse permission was not granted.");

            var parts = (Environment.GetEnvironmentVariable("NIRS_LOCATION") ?? "").Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                throw new FeatureNotEnabledException("Location services are not enabled on device.");

            cancelToken.ThrowIfCancellationRequested();
            return new Location(latitude, longitude);
        }
    }
}
