/*
 * Forwards Android GATT events to the owning BleConnection. A Connected state starts service
 * discovery, which the connection polls for. A Disconnected state goes to OnDisconnected, a
 * finished read releases the wait for the name read, and each notification value goes into the
 * receive queue.
 */
using Android.Bluetooth;
using Android.Runtime;
using Android.Util;
using NIRS_brinelix_HAL.Android;

namespace NIRS_brinelix_HAL.Base
{
    public class GattCallback : BluetoothGattCallback
    {
        private readonly BleConnection _bleConnection;

        public BluetoothGattCharacteristic ReadCharacteristic { get; set; }

        public BluetoothGattCharacteristic WriteCharacteristic { get; set; }

        public GattCallback(BleConnection androidBLE_BareCon)
        {
            if (androidBLE_BareCon != null)
            {
                _bleConnection = androidBLE_BareCon;
            }
        }

        public override void OnCharacteristicRead(
          BluetoothGatt gatt,
          BluetoothGattCharacteristic characteristic,
          [GeneratedEnum] GattStatus status)
        {
            // Signals whatever the status is, so a failed read also ends the wait.
            _bleConnection.OnCharacteristicReadFinished();
        }

        public override void OnCharacteristicWrite(
          BluetoothGatt gatt,
          BluetoothGattCharacteristic characteristic,
          [GeneratedEnum] GattStatus status)
        {
            base.OnCharacteristicWrite(gatt, characteristic, status);
        }

        public override void OnCharacteristicChanged(
          BluetoothGatt gatt,
          BluetoothGattCharacteristic characteristic)
        {
            base.OnCharacteristicChanged(gatt, characteristic);
            // Runs on the Bluetooth callback thread; each value becomes one whole packet in the
            // receive queue.
            _bleConnection.AddToBufferlist(characteristic.GetValue());
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState)
        {
            switch (newState)
            {
                case ProfileState.Connected:
                    Log.Info("AndroidBLE_Connection/GattCallback", "Device Connected!");
                    // The service list stays empty until this discovery finishes, which is why
                    // BleConnection polls it while reading the name.
                    gatt.DiscoverServices();
                    break;

                case ProfileState.Disconnected:
                    Log.Info("AndroidBLE_Connection/GattCallback", "Device Disconnected!");
                    _bleConnection.OnDisconnected();
                    break;
            }
        }
    }
}
