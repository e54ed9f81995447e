// Stand-in for Android.Bluetooth.BluetoothManager and BluetoothAdapter (Mono.Android). Bluetooth is on unless
// NIRS_BLUETOOTH is "off".
using System;

namespace Android.Bluetooth
{
    public class BluetoothManager
    {
        public BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
    }

    public class BluetoothAdapter
    {
        public bool IsEnabled { get; } =
            !string.Equals(Environment.GetEnvironmentVariable("NIRS_BLUETOOTH"), "off", StringComparison.OrdinalIgnoreCase);
    }
}
