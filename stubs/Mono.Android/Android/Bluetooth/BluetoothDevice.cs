// Stand-in for Android.Bluetooth.BluetoothDevice (Mono.Android): a remote device by address; its name is the one
// SimulatedRadio's device advertises, and ConnectGatt opens a GATT client link over that radio.
using Android.Content;

namespace Android.Bluetooth
{
    public class BluetoothDevice : Java.Lang.Object
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraName = "android.bluetooth.device.extra.NAME";

        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; }

        public string Name => SimulatedRadio.DeviceAt(Address)?.Name;

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback) =>
            new BluetoothGatt(this, autoConnect, callback);

        public override bool Equals(object obj) => obj is BluetoothDevice other && other.Address == Address;

        public override int GetHashCode() => Address.GetHashCode();
    }
}
