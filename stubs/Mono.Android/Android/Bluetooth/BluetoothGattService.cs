// Stand-in for Android.Bluetooth.BluetoothGattService, BluetoothGattCharacteristic and BluetoothGattDescriptor
// (Mono.Android): the local copies of a remote device's GATT table, each characteristic and descriptor holding
// the value last read, received or set for writing.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Java.Util;

namespace Android.Bluetooth
{
    public class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(string uuid, params BluetoothGattCharacteristic[] characteristics)
        {
            Uuid = UUID.FromString(uuid);
            Characteristics = characteristics.ToList();
        }

        public UUID Uuid { get; }

        public IList<BluetoothGattCharacteristic> Characteristics { get; }
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        private byte[] _value;

        internal BluetoothGattCharacteristic(string uuid, params BluetoothGattDescriptor[] descriptors)
        {
            Uuid = UUID.FromString(uuid);
            Descriptors = descriptors.ToList();
        }

        public UUID Uuid { get; }

        public IList<BluetoothGattDescriptor> Descriptors { get; }

        public byte[] GetValue()
        {
            lock (this)
                return _value;
        }

        public bool SetValue(byte[] value)
        {
            lock (this)
                _value = value?.ToArray();
            return true;
        }

        public string GetStringValue(int offset)
        {
            var value = GetValue();
            return value == null || offset > value.Length ? null : Encoding.UTF8.GetString(value, offset, value.Length - offset);
        }
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static IList<byte> EnableNotificationValue { get; } = new byte[] { 0x01, 0x00 };

        private byte[] _value;

        internal BluetoothGattDescriptor(string uuid)
        {
            Uuid = UUID.FromString(uuid);
        }

        public UUID Uuid { get; }

        public byte[] GetValue()
        {
            lock (this)
                return _value;
        }

        public bool SetValue(byte[] value)
        {
            lock (this)
                _value = value?.ToArray();
            return true;
        }
    }
}
