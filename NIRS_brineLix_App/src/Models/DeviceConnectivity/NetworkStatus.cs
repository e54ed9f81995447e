using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_App.Models.DeviceConnectivity
{
    /// <summary>
    /// The phone's network access together with the kinds of connection it currently has.
    /// </summary>
    public class NetworkStatus
    {
        public NetworkStatus(NetworkAccess networkAccess, IEnumerable<NetworkProfile> networkProfiles)
        {
            NetworkAccess = networkAccess;
            NetworkProfiles = Preconditions.ThrowIfNull(networkProfiles, nameof(networkProfiles)).ToList();
        }

        public NetworkAccess NetworkAccess { get; }

        public IReadOnlyList<NetworkProfile> NetworkProfiles { get; }
    }
}
