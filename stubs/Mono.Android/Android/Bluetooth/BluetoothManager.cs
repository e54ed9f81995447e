// Stand-in for Android.Bluetooth.BluetoothManager and BluetoothAdapter (Mono.Android). Bluetooth is on unless
// NIRS_BLUETOOTH is "off". Classic discovery broadcasts ACTION_FOUND for each device in range of SimulatedRadio
// and ends with ACTION_DISCOVERY_FINISHED after DiscoveryMillis.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Android.Bluetooth
{
    public enum ProfileType
    {
        Gatt = 7,
        GattServer = 8
    }

    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter { get; } = new BluetoothAdapter();

        public IList<BluetoothDevice> GetConnectedDevices(ProfileType profile) =>
            profile == ProfileType.Gatt ? SimulatedRadio.ConnectedDevices() : new List<BluetoothDevice>();
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionDiscoveryStarted = "android.bluetooth.adapter.action.DISCOVERY_STARTED";
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

        /// <summary>How long one inquiry lasts; a phone's takes about 12 s, the stand-in's radio answers at once.</summary>
        public static int DiscoveryMillis { get; set; } = 1000;

        private readonly object _lock = new object();
        private CancellationTokenSource _discovery;

        public bool IsEnabled { get; } =
            !string.Equals(Environment.GetEnvironmentVariable("NIRS_BLUETOOTH"), "off", StringComparison.OrdinalIgnoreCase);

        public bool IsDiscovering
        {
            get
            {
                lock (_lock)
                    return _discovery != null;
            }
        }

        public BluetoothDevice GetRemoteDevice(string address) => new BluetoothDevice(address);

        public bool StartDiscovery()
        {
            if (!IsEnabled)
                return false;
            CancelDiscovery();
            var discovery = new CancellationTokenSource();
            lock (_lock)
                _discovery = discovery;
            Task.Run(async () =>
            {
                Application.Context.SendBroadcast(new Intent(ActionDiscoveryStarted));
                foreach (var address in SimulatedRadio.AddressesInRange())
                {
                    if (discovery.IsCancellationRequested)
                        return;
                    var device = new BluetoothDevice(address);
                    Application.Context.SendBroadcast(new Intent(BluetoothDevice.ActionFound)
                        .PutExtra(BluetoothDevice.ExtraDevice, device).PutExtra(BluetoothDevice.ExtraName, device.Name));
                }
                await Task.Delay(DiscoveryMillis, discovery.Token).ContinueWith(_ => { }, TaskScheduler.Default);
                Finish(discovery);
            });
            return true;
        }

        public bool CancelDiscovery()
        {
            CancellationTokenSource discovery;
            lock (_lock)
                discovery = _discovery;
            if (discovery != null)
            {
                discovery.Cancel();
                Finish(discovery);
            }
            return IsEnabled;
        }

        private void Finish(CancellationTokenSource discovery)
        {
            lock (_lock)
            {
                if (_discovery != discovery)
                    return;
                _discovery = null;
            }
            Application.Context.SendBroadcast(new Intent(ActionDiscoveryFinished));
        }
    }
}
