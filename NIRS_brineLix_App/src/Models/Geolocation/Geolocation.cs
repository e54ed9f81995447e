/*
 * Holds a latitude and longitude pair as immutable doubles, with no range checks on either value.
 */
namespace NIRS_brineLix_App.Models.Geolocation
{
    public class Geolocation
    {
        public Geolocation(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
