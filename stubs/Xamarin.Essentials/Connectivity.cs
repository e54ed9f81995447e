// Stand-in for Xamarin.Essentials.Connectivity: this machine's network state (an interface that is up with a
// gateway is Internet, without one Local), with ConnectivityChanged raised when it changes. The host can put
// the phone offline or online whatever the machine's state with SetNetworkState.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        private static readonly object Gate = new object();
        private static EventHandler<ConnectivityChangedEventArgs> _changed;
        private static (NetworkAccess access, ConnectionProfile[] profiles)? _setState;
        private static string _lastState;

        public static NetworkAccess NetworkAccess => State().access;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => State().profiles;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                lock (Gate)
                {
                    if (_changed is null)
                    {
                        _lastState = Describe(State());
                        NetworkChange.NetworkAddressChanged += OnNetworkChanged;
                    }
                    _changed += value;
                }
            }
            remove
            {
                lock (Gate)
                {
                    _changed -= value;
                    if (_changed is null)
                        NetworkChange.NetworkAddressChanged -= OnNetworkChanged;
                }
            }
        }

        /// <summary>Sets the phone's network state; null returns to this machine's state.</summary>
        public static void SetNetworkState(NetworkAccess? access, params ConnectionProfile[] profiles)
        {
            _setState = access is null ? ((NetworkAccess, ConnectionProfile[])?)null : (access.Value, profiles);
            OnNetworkChanged(null, EventArgs.Empty);
        }

        private static void OnNetworkChanged(object sender, EventArgs e)
        {
            EventHandler<ConnectivityChangedEventArgs> changed;
            var state = State();
            lock (Gate)
            {
                if (Describe(state) == _lastState)
                    return;
                _lastState = Describe(state);
                changed = _changed;
            }
            changed?.Invoke(null, new ConnectivityChangedEventArgs(state.access, state.profiles));
        }

        private static string Describe((NetworkAccess access, ConnectionProfile[] profiles) state) =>
            state.access + ":" + string.Join(",", state.profiles);

        private static (NetworkAccess access, ConnectionProfile[] profiles) State()
        {
            if (_setState is { } set)
                return set;

            var up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToList();
            var access = up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0) ? NetworkAccess.Internet
                : up.Count > 0 ? NetworkAccess.Local
                : NetworkAccess.None;
            return (access, up.Select(n => ProfileOf(n.NetworkInterfaceType)).Distinct().ToArray());
        }

        private static ConnectionProfile ProfileOf(NetworkInterfaceType type) =>
            type switch
            {
                NetworkInterfaceType.Wireless80211 => ConnectionProfile.WiFi,
                NetworkInterfaceType.Ethernet => ConnectionProfile.Ethernet,
                NetworkInterfaceType.GigabitEthernet => ConnectionProfile.Ethernet,
                NetworkInterfaceType.FastEthernetT => ConnectionProfile.Ethernet,
                NetworkInterfaceType.Ppp => ConnectionProfile.Cellular,
                NetworkInterfaceType.Wwanpp => ConnectionProfile.Cellular,
                NetworkInterfaceType.Wwanpp2 => ConnectionProfile.Cellular,
                _ => ConnectionProfile.Unknown
            };
    }
}
