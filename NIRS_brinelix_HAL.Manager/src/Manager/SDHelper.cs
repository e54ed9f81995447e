/*
 * Shared state and lookups for the device-identification code: the list of accepted Bluetooth
 * vendor prefixes, one process-wide event used to wait for a reply, a header check for binary
 * replies, and GATT service and characteristic lookups by device family.
 */
using NIRS_brinelix_HAL.Base;
using System.Collections.Generic;
using System.Threading;

namespace NIRS_brinelix_HAL.Manager
{
    public static class SDHelper
    {
        /// <summary>
        /// This value contains all VendorID's available at this moment relating to manufacturers of pyhsical Bluetooth Chip Modules
        /// Test Case: Use SD3A-MAC address to determine if this SD3A device is able to connect over bluetooth.
        /// </summary>
        public static List<string> ListBleVendorID = new List<string>() { "00:18:DA", "CC:F9:57" };

        /// <summary>
        /// Single static instance shared by every probe. CheckTriNIRSD0X resets it before writing
        /// and its DataReceived handler sets it, so two probes running at once would wake each
        /// other.
        /// </summary>
        public static readonly ManualResetEventSlim ManualResetEventWaitingForRead = new ManualResetEventSlim(false);

        /// <summary>
        /// Checks if response contains required START-BIT and bPacketFlagAck
        /// </summary>
        /// <param name="responseByteArray">Bytes to be checked.</param>
        /// <returns>bool</returns>
        public static bool IsAsciiChar(byte[][] responseByteArray)
        {
            // Null, empty, or a first chunk shorter than five bytes counts as no valid reply. Only
            // the first chunk is examined.
            if (responseByteArray == null || responseByteArray.Length == 0 || responseByteArray[0] == null || responseByteArray[0].Length < 5)
                return false;

            // start_bit check[1st byte] and bPacketFlag_Ack check [4th byte] and check same for responsePacketType[5th byte]
            return responseByteArray[0][0] == 171 && responseByteArray[0][3] == 2 && responseByteArray[0][4] == 0;
        }

        public static string GetGattServiceRead(DeviceType deviceType)
        {
            // Every GATT lookup checks the flags in the same order: TriNirs and Mpx devices both
            // use PROTEUS_1 and Specta uses U_blox. If a type sets more than one flag, the first
            // match wins, and a type with no flag set gets the literal "UNDEFINED".
            if (deviceType.IsTriNirsDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattServiceRead;
            }
            if (deviceType.IsSpectaDevice)
            {
                return GattProperties.U_blox.BluetoothGattServiceRead;
            }
            if (deviceType.IsMpxDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattServiceRead;
            }
            return "UNDEFINED";
        }

        public static string GetGattServiceWrite(DeviceType deviceType)
        {
            if (deviceType.IsTriNirsDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattServiceWrite;
            }
            if (deviceType.IsSpectaDevice)
            {
                return GattProperties.U_blox.BluetoothGattServiceWrite;
            }
            if (deviceType.IsMpxDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattServiceWrite;
            }
            return "UNDEFINED";
        }

        public static string GetGattCharacteristicRead(DeviceType deviceType)
        {
            if (deviceType.IsTriNirsDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattCharacteristicRead;
            }
            if (deviceType.IsSpectaDevice)
            {
                return GattProperties.U_blox.BluetoothGattCharacteristicRead;
            }
            if (deviceType.IsMpxDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattCharacteristicRead;
            }
            return "UNDEFINED";
        }

        public static string GetGattCharacteristicWrite(DeviceType deviceType)
        {
            if (deviceType.IsTriNirsDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattCharacteristicWrite;
            }
            if (deviceType.IsSpectaDevice)
            {
                return GattProperties.U_blox.BluetoothGattCharacteristicWrite;
            }
            if (deviceType.IsMpxDevice)
            {
                return GattProperties.PROTEUS_1.BluetoothGattCharacteristicWrite;
            }
            return "UNDEFINED";
        }
    }
}
