using System;
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Platform.Devices.Connectivity;
using Xunit;
using Essentials = Xamarin.Essentials;

namespace NIRSbrineLix.Tests.Platform
{
    public class NetworkInfoTests
    {
        [Fact]
        public void StatusStreamStartsWithTheCurrentStateAndFollowsChanges()
        {
            var seen = new List<NetworkStatus>();
            Essentials.Connectivity.SetNetworkState(Essentials.NetworkAccess.None);
            try
            {
                using (new NetworkInfo().NetworkStatus.Subscribe(seen.Add))
                    Essentials.Connectivity.SetNetworkState(Essentials.NetworkAccess.Internet, Essentials.ConnectionProfile.WiFi, Essentials.ConnectionProfile.Cellular);
                Essentials.Connectivity.SetNetworkState(Essentials.NetworkAccess.Local);
            }
            finally
            {
                Essentials.Connectivity.SetNetworkState(null);
            }

            Assert.Equal(2, seen.Count);
            Assert.Equal(NetworkAccess.None, seen[0].NetworkAccess);
            Assert.Equal(NetworkAccess.Internet, seen[1].NetworkAccess);
            Assert.Equal(new[] { NetworkProfile.Wifi, NetworkProfile.Cellular }, seen[1].NetworkProfiles);
        }
    }
}
