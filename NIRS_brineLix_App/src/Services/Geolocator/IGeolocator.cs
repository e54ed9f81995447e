/*
 * Checks whether location is enabled, and fetches a geolocation within a timeout given by the
 * caller, honoring a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Geolocation;

namespace NIRS_brineLix_App.Services.Geolocator {

    public interface IGeolocator {
        Task<bool> IsLocationEnabled();
        Task<Geolocation> GetLocation(TimeSpan timeout, CancellationToken cancellationToken);
    }

}
