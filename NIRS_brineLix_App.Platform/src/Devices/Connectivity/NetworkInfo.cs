/*
 * Presents the device's network state as an observable value. Reading it converts the current
 * Xamarin.Essentials connectivity into the app's NetworkStatus. Subscribing first delivers that
 * current status, then one status for each connectivity-change event. Extension methods map the
 * Essentials access and profile enums onto the app's own enums, and unmapped values become
 * Unknown.
 */
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Xamarin.Essentials;

namespace NIRS_brineLix_App.Platform.Devices.Connectivity
{
    public class NetworkInfo : INetworkInfo
    {
        /// <summary>
        /// One observable is created per NetworkInfo and reused for every read of this property.
        /// </summary>
        public IObservableState<NetworkStatus> NetworkStatus { get; } = new NetworkStatusObservable();
    }

    internal class NetworkStatusObservable : IObservableState<NetworkStatus>
    {
        /// <summary>
        /// FromEventPattern is lazy: a ConnectivityChanged handler is attached for each
        /// subscription and detached when that subscription is disposed, so nothing listens while
        /// there are no subscribers.
        /// </summary>
        private readonly IObservable<NetworkStatus> _networkStatusObservable =
            Observable
                .FromEventPattern<Xamarin.Essentials.ConnectivityChangedEventArgs>(
                    h => Xamarin.Essentials.Connectivity.ConnectivityChanged += h,
                    h => Xamarin.Essentials.Connectivity.ConnectivityChanged -= h
                )
                .Select(e => ConvertToNetworkStatus(e.EventArgs.NetworkAccess, e.EventArgs.ConnectionProfiles));

        private static NetworkStatus ConvertToNetworkStatus(Xamarin.Essentials.NetworkAccess networkAccess,
            IEnumerable<Xamarin.Essentials.ConnectionProfile> connectionProfiles)
        {
            // Select is deferred, so the profiles are converted only when NetworkStatus or its
            // consumer enumerates them.
            return new NetworkStatus(networkAccess.ToNetworkAccess(),
                connectionProfiles.Select(profile => profile.ToNetworkProfile()));
        }

        /// <summary>
        /// Computed on every read from the live Connectivity values, not cached from the last
        /// event.
        /// </summary>
        public NetworkStatus Value => ConvertToNetworkStatus(Xamarin.Essentials.Connectivity.NetworkAccess,
            Xamarin.Essentials.Connectivity.ConnectionProfiles);

        public IDisposable Subscribe(IObserver<NetworkStatus> observer)
        {
            Preconditions.ThrowIfNull(observer, nameof(observer));

            // Value is read when Subscribe is called, so each observer first gets the status at
            // that moment. Concat then switches to the event stream once the single Return item
            // completes.
            return Observable
                .Return(Value)
                .Concat(_networkStatusObservable)
                .Subscribe(observer);
        }
    }

    internal static class NetworkAccessExtensions
    {
        public static Models.DeviceConnectivity.NetworkAccess ToNetworkAccess(this Xamarin.Essentials.NetworkAccess @this)
        {
            return @this switch
            {
                Xamarin.Essentials.NetworkAccess.Unknown => Models.DeviceConnectivity.NetworkAccess.Unknown,
                Xamarin.Essentials.NetworkAccess.None => Models.DeviceConnectivity.NetworkAccess.None,
                Xamarin.Essentials.NetworkAccess.Local => Models.DeviceConnectivity.NetworkAccess.Local,
                Xamarin.Essentials.NetworkAccess.ConstrainedInternet =>
                    Models.DeviceConnectivity.NetworkAccess.ConstrainedInternet,
                Xamarin.Essentials.NetworkAccess.Internet => Models.DeviceConnectivity.NetworkAccess.Internet,
                _ => Models.DeviceConnectivity.NetworkAccess.Unknown
            };
        }
    }

    internal static class ConnectionProfileExtensions
    {
        public static Models.DeviceConnectivity.NetworkProfile ToNetworkProfile(this Xamarin.Essentials.ConnectionProfile @this)
        {
            return @this switch
            {
                Xamarin.Essentials.ConnectionProfile.Unknown =>
                    Models.DeviceConnectivity.NetworkProfile.Unknown,
                Xamarin.Essentials.ConnectionProfile.Bluetooth =>
                    Models.DeviceConnectivity.NetworkProfile.Bluetooth,
                Xamarin.Essentials.ConnectionProfile.Cellular =>
                    Models.DeviceConnectivity.NetworkProfile.Cellular,
                Xamarin.Essentials.ConnectionProfile.Ethernet =>
                    Models.DeviceConnectivity.NetworkProfile.Ethernet,
                Xamarin.Essentials.ConnectionProfile.WiFi => Models.DeviceConnectivity.NetworkProfile.Wifi,
                _ => Models.DeviceConnectivity.NetworkProfile.Unknown,
            };
        }
    }
}
