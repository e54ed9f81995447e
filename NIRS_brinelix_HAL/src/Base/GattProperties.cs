/*
 * Holds the Bluetooth GATT service and characteristic UUID strings used to reach devices, grouped
 * by radio module. Generic holds the standard access service and device-name characteristic; each
 * module group names one service for both reading and writing.
 */
namespace NIRS_brinelix_HAL.Base
{
    public static class GattProperties
    {
        public struct Generic
        {
            /// <summary>
            /// These follow the Bluetooth base UUID form, so any compliant device exposes them, not
            /// only these models.
            /// </summary>
            public static string BluetoothGenericAccessService { get; } = "00001800-0000-1000-8000-00805f9b34fb";
            public static string BluetoothDeviceName { get; } = "00002a00-0000-1000-8000-00805f9b34fb";
        }

        public struct PROTEUS_1
        {
            // for triNIRS device / Mpx U-Blox module (4xxx version)
            public static string BluetoothGattServiceRead { get; } = "6e400001-c352-11e5-953d-0002a5d5c51b";
            public static string BluetoothGattServiceWrite { get; } = "6e400001-c352-11e5-953d-0002a5d5c51b";
            /// <summary>
            /// PROTEUS_1 reads from one characteristic and writes to another, whereas U_blox uses a
            /// single characteristic for both directions.
            /// </summary>
            public static string BluetoothGattCharacteristicRead { get; } = "6e400003-c352-11e5-953d-0002a5d5c51b";
            public static string BluetoothGattCharacteristicWrite { get; } = "6e400002-c352-11e5-953d-0002a5d5c51b";
        }

        public struct U_blox
        {
            // for triNIRSD01 device (old HW version with 2xxx Mpx U-Blox module)
            public static string BluetoothGattServiceRead { get; } = "2456e1b9-26e2-8f83-e744-f34f01e9d701";
            public static string BluetoothGattServiceWrite { get; } = "2456e1b9-26e2-8f83-e744-f34f01e9d701";
            public static string BluetoothGattCharacteristicRead { get; } = "2456e1b9-26e2-8f83-e744-f34f01e9d703";
            public static string BluetoothGattCharacteristicWrite { get; } = "2456e1b9-26e2-8f83-e744-f34f01e9d703";
        }


    }
}
