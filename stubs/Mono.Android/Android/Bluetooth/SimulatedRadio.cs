// Stands in for the air between the phone and a triNIRS D01: the simulated spectrometer of stubs/Spectrometer
// (from the NIRS_SPECTROMETER_* settings) advertising its name at Address while InRange, with the GATT table of
// its BLE module (hal.md section 2). Switching InRange off drops every link to it; on again lets pending
// autoConnect links complete.
using System.Collections.Generic;
using System.Linq;
using Spectrometer;

namespace Android.Bluetooth
{
    public static class SimulatedRadio
    {
        internal const string GenericAccess = "00001800-0000-1000-8000-00805f9b34fb";
        internal const string DeviceName = "00002a00-0000-1000-8000-00805f9b34fb";
        internal const string Cccd = "00002902-0000-1000-8000-00805f9b34fb";
        internal const string UartService = "6e400001-c352-11e5-953d-0002a5d5c51b";
        internal const string UartWrite = "6e400002-c352-11e5-953d-0002a5d5c51b";
        internal const string UartNotify = "6e400003-c352-11e5-953d-0002a5d5c51b";

        private static readonly List<BluetoothGatt> Links = new List<BluetoothGatt>();
        private static SimulatedTriNirsD01 _spectrometer;
        private static bool _inRange = true;

        /// <summary>The module's MAC address; 00:18:DA is a vendor prefix the HAL accepts.</summary>
        public static string Address { get; set; } = "00:18:DA:D0:10:01";

        public static SimulatedTriNirsD01 Spectrometer
        {
            get
            {
                lock (Links)
                    return _spectrometer ?? (Spectrometer = new SimulatedTriNirsD01(SpectrometerSettings.FromEnvironment()));
            }
            set
            {
                value.Ble = true;
                lock (Links)
                    _spectrometer = value;
            }
        }

        public static bool InRange
        {
            get
            {
                lock (Links)
                    return _inRange;
            }
            set
            {
                lock (Links)
                    _inRange = value;
                foreach (var link in Tracked())
                {
                    if (value)
                        link.Post(link.TryConnect);
                    else
                        link.LinkLost();
                }
            }
        }

        internal static SimulatedTriNirsD01 DeviceAt(string address) => InRange && address == Address ? Spectrometer : null;

        internal static IEnumerable<string> AddressesInRange() => InRange ? new[] { Address } : new string[0];

        internal static IList<BluetoothDevice> ConnectedDevices() =>
            Tracked().Where(l => l.IsConnected).Select(l => l.Device).Distinct().ToList();

        internal static void Track(BluetoothGatt link)
        {
            lock (Links)
                Links.Add(link);
        }

        internal static void Untrack(BluetoothGatt link)
        {
            lock (Links)
                Links.Remove(link);
        }

        private static List<BluetoothGatt> Tracked()
        {
            lock (Links)
                return Links.ToList();
        }
    }
}
