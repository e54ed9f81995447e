// Stand-in for Android.Bluetooth.BluetoothGatt (Mono.Android): a GATT client link to the device SimulatedRadio
// has at the address. Like Android it allows one read or write at a time (a second one returns false until the
// first one's callback), fills Services only on DiscoverServices, delivers notifications only once they are
// switched on locally and in the device's CCCD, and with autoConnect waits for the device to come in range.
// A write reaches the device, and its answer comes back, one connection interval later.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Util;
using Spectrometer;

namespace Android.Bluetooth
{
    public class BluetoothGatt : Java.Lang.Object
    {
        /// <summary>Android's balanced connection priority asks for 30-50 ms; 15 ms is its high priority.</summary>
        public static int ConnectionIntervalMillis { get; set; } = 15;

        private readonly object _lock = new object();
        private readonly BluetoothGattCallback _callback;
        private readonly bool _autoConnect;
        private Task _callbacks = Task.CompletedTask;
        private List<BluetoothGattService> _services = new List<BluetoothGattService>();
        private SimulatedTriNirsD01 _peer;
        private bool _pending = true, _closed, _busy, _notifyLocal, _notifyRemote;

        internal BluetoothGatt(BluetoothDevice device, bool autoConnect, BluetoothGattCallback callback)
        {
            Device = device;
            _autoConnect = autoConnect;
            _callback = callback;
            SimulatedRadio.Track(this);
            Post(TryConnect);
        }

        public BluetoothDevice Device { get; }

        public IList<BluetoothGattService> Services
        {
            get
            {
                lock (_lock)
                    return _services.ToList();
            }
        }

        internal bool IsConnected
        {
            get
            {
                lock (_lock)
                    return _peer != null;
            }
        }

        public bool DiscoverServices()
        {
            lock (_lock)
            {
                if (_peer == null)
                    return false;
            }
            Post(() =>
            {
                lock (_lock)
                {
                    if (_peer == null)
                        return;
                    _services = new List<BluetoothGattService>
                    {
                        new BluetoothGattService(SimulatedRadio.GenericAccess, new BluetoothGattCharacteristic(SimulatedRadio.DeviceName)),
                        new BluetoothGattService(SimulatedRadio.UartService, new BluetoothGattCharacteristic(SimulatedRadio.UartWrite),
                            new BluetoothGattCharacteristic(SimulatedRadio.UartNotify, new BluetoothGattDescriptor(SimulatedRadio.Cccd)))
                    };
                }
                _callback.OnServicesDiscovered(this, GattStatus.Success);
            });
            return true;
        }

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var peer = StartOperation();
            if (peer == null)
                return false;
            Post(() =>
            {
                var readable = Is(characteristic.Uuid, SimulatedRadio.DeviceName);
                if (readable)
                    characteristic.SetValue(Encoding.UTF8.GetBytes(peer.Name));
                EndOperation();
                _callback.OnCharacteristicRead(this, characteristic, readable ? GattStatus.Success : GattStatus.ReadNotPermitted);
            });
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var peer = StartOperation();
            if (peer == null)
                return false;
            var value = characteristic.GetValue() ?? new byte[0];
            Post(() =>
            {
                var writable = Is(characteristic.Uuid, SimulatedRadio.UartWrite);
                var replies = writable ? peer.Receive(value) : new byte[0][];
                EndOperation();
                _callback.OnCharacteristicWrite(this, characteristic, writable ? GattStatus.Success : GattStatus.WriteNotPermitted);
                var notify = Services.SelectMany(s => s.Characteristics).First(c => Is(c.Uuid, SimulatedRadio.UartNotify));
                foreach (var reply in replies)
                {
                    lock (_lock)
                    {
                        if (_peer != peer || !_notifyLocal || !_notifyRemote)
                            return;
                    }
                    notify.SetValue(reply);
                    _callback.OnCharacteristicChanged(this, notify);
                }
            }, ConnectionIntervalMillis);
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (_lock)
            {
                if (Is(characteristic.Uuid, SimulatedRadio.UartNotify))
                    _notifyLocal = enable;
            }
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (StartOperation() == null)
                return false;
            var value = descriptor.GetValue() ?? new byte[0];
            Post(() =>
            {
                lock (_lock)
                {
                    if (Is(descriptor.Uuid, SimulatedRadio.Cccd))
                        _notifyRemote = value.Length > 0 && (value[0] & 0x01) != 0;
                }
                EndOperation();
                _callback.OnDescriptorWrite(this, descriptor, GattStatus.Success);
            });
            return true;
        }

        /// <summary>Ends the link (its callback follows) or a pending connect (no callback).</summary>
        public void Disconnect()
        {
            lock (_lock)
            {
                _pending = false;
                if (_peer == null)
                    return;
            }
            Post(() => Drop(GattStatus.Success));
        }

        public void Close()
        {
            lock (_lock)
            {
                _closed = true;
                _pending = false;
                _peer = null;
            }
            SimulatedRadio.Untrack(this);
        }

        /// <summary>The device came in range: a pending connect completes; without autoConnect an absent one fails.</summary>
        internal void TryConnect()
        {
            var peer = SimulatedRadio.DeviceAt(Device.Address);
            lock (_lock)
            {
                if (!_pending || (peer == null && _autoConnect))
                    return;
                _pending = false;
                _peer = peer;
                _busy = _notifyRemote = false;
            }
            _callback.OnConnectionStateChange(this, peer == null ? (GattStatus)133 : GattStatus.Success,
                peer == null ? ProfileState.Disconnected : ProfileState.Connected);
        }

        /// <summary>The device left range or was switched off (status 8, the supervision timeout).</summary>
        internal void LinkLost()
        {
            Post(() => Drop((GattStatus)8));
        }

        private void Drop(GattStatus status)
        {
            lock (_lock)
            {
                if (_peer == null)
                    return;
                _peer = null;
                _pending = _autoConnect && status != GattStatus.Success;
            }
            _callback.OnConnectionStateChange(this, status, ProfileState.Disconnected);
        }

        private SimulatedTriNirsD01 StartOperation()
        {
            lock (_lock)
            {
                if (_peer == null || _busy)
                    return null;
                _busy = true;
                return _peer;
            }
        }

        private void EndOperation()
        {
            lock (_lock)
                _busy = false;
        }

        internal void Post(Action callback, int delayMillis = 0)
        {
            lock (_lock)
            {
                _callbacks = _callbacks.ContinueWith(async _ =>
                {
                    await Task.Delay(delayMillis);
                    lock (_lock)
                    {
                        if (_closed)
                            return;
                    }
                    try
                    {
                        callback();
                    }
                    catch (Exception e)
                    {
                        Log.Error("BluetoothGatt", e.ToString());
                    }
                }, TaskScheduler.Default).Unwrap();
            }
        }

        private static bool Is(Java.Util.UUID uuid, string id) => uuid.ToString() == id;
    }
}
