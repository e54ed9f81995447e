// Stand-in for Android.Locations.LocationManager (Mono.Android). Location services are on unless NIRS_LOCATION is
// "off".
using System;

namespace Android.Locations
{
    public class LocationManager
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public bool IsProviderEnabled(string provider) =>
            !string.Equals(Environment.GetEnvironmentVariable("NIRS_LOCATION"), "off", StringComparison.OrdinalIgnoreCase);
    }
}
