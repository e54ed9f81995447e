/*
 * Runs a timed Bluetooth discovery scan and reports the address of each device found.
 * ScanForDevicesStart registers a receiver for device-found broadcasts, starts discovery and
 * schedules a stop after SCAN_PERIOD. The nested receiver forwards each address to
 * OnIdentifierAdded, which stores it and raises DeviceAdded. ScanForDevicesStop and disposal
 * cancel the scheduled stop, end discovery and unregister the receiver.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models.Errors;
using System;
using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Android
{
    public class BleEnumerator : Activity, IEnumerator, IDisposable
    {
        private readonly BluetoothLEBroadcastReceiver _bleBroadcastReceiver;
        private readonly BluetoothAdapter _bluetoothAdapter;
        private readonly BluetoothManager _bluetoothManager;
        private readonly Context _context;
        private readonly IntentFilter _intentFilter;
        private readonly Handler _mHandler;
        /// <summary>
        /// Addresses in arrival order. Each found broadcast appends one, and no de-duplication is
        /// done here.
        /// </summary>
        private readonly List<string> _identifierList = new List<string>();
        private bool _disposedValue;

        /// <summary>
        /// Milliseconds before the scheduled stop; 10000 gives a 10-second scan.
        /// </summary>
        public long SCAN_PERIOD { get; set; } = 10000;

        public event EventHandler<NIRS_brinelix_HAL.Base.Events.DeviceAddressAddedEventArgs> DeviceAdded;

        public event EventHandler EnumerationCompleted;

        public BleEnumerator(Context context)
        {
            _mHandler = new Handler();
            _context = context;
            _bluetoothManager = (BluetoothManager)_context.GetSystemService("bluetooth");
            _bluetoothAdapter = _bluetoothManager.Adapter;
            _bleBroadcastReceiver = new BluetoothLEBroadcastReceiver(this);
            _intentFilter = new IntentFilter("android.bluetooth.device.action.FOUND");
        }

        public ConnectionType GetConnectionType()
        {
            return ConnectionType.BLE;
        }

        public string[] GetDeviceAddresses()
        {
            return _identifierList.ToArray();
        }

        public bool IsScanning()
        {
            return _bluetoothAdapter.IsDiscovering;
        }

        public bool ScanForDevicesStart()
        {
            if (_disposedValue)
                return false;
            // The delayed action cancels discovery and raises EnumerationCompleted, but leaves the
            // receiver registered until ScanForDevicesStop.
            _mHandler.PostDelayed(() =>
            {
                _bluetoothAdapter.CancelDiscovery();
                EnumerationCompleted?.Invoke(this, new EventArgs());
            }, SCAN_PERIOD);
            _context.RegisterReceiver(_bleBroadcastReceiver, _intentFilter);
            _bluetoothAdapter.StartDiscovery();
            return true;
        }

        public bool ScanForDevicesStop()
        {
            // Removing all pending handler work drops the scheduled stop, so EnumerationCompleted
            // is not raised after a manual stop.
            _mHandler.RemoveCallbacksAndMessages(null);
            _bluetoothAdapter.CancelDiscovery();
            try
            {
                // Unregistering a receiver that is not registered throws, and that case is
                // reported as false.
                _context.UnregisterReceiver(_bleBroadcastReceiver);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex, null);
                return false;
            }

            return true;
        }

        internal void OnIdentifierAdded(string address)
        {
            _identifierList.Add(address);
            DeviceAdded?.Invoke(this, new NIRS_brinelix_HAL.Base.Events.DeviceAddressAddedEventArgs(address, ConnectionType.BLE));
        }
        public new void Dispose()
        {
            base.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls no-ops. Scanning is stopped on every first call, but the
        /// Bluetooth wrappers and the receiver are disposed only on the explicit path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposedValue)
                return;
            _disposedValue = true;
            ScanForDevicesStop();
            if (!disposing)
                return;
            try
            {
                _bluetoothManager.Dispose();
                _bluetoothAdapter.Dispose();
                _bleBroadcastReceiver.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex, null);
            }
        }

        private class BluetoothLEBroadcastReceiver : BroadcastReceiver
        {
            private readonly BleEnumerator _androidBLE_Enumerator;

            public BluetoothLEBroadcastReceiver(BleEnumerator androidBLE_Enumerator)
            {
                _androidBLE_Enumerator = androidBLE_Enumerator;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // The device extra carries the device that was found. Only its address is kept,
                // and the wrapper is disposed right after.
                using (BluetoothDevice bluetoothDevice = (BluetoothDevice)intent.GetParcelableExtra("android.bluetooth.device.extra.DEVICE"))
                {
                    _androidBLE_Enumerator.OnIdentifierAdded(bluetoothDevice.Address);
                }
            }
        }
    }
}
