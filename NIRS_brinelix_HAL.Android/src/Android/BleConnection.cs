/*
 * Wraps one Android GATT link to a peripheral as a packet connection. The constructor opens the
 * GATT client and polls until service discovery, started from the callback, has filled the service
 * list. It then reads the device name and builds a ComInfo from which the device type is
 * identified. Connect picks that type's read and write characteristics and enables notifications
 * on the read one, which arrive through GattCallback into AddToBufferlist and are queued as whole
 * packets for ReadBuffer and ReadAsync. The _disconnecting flag and several reset events
 * coordinate caller threads with the Bluetooth callback thread, so an intentional Disconnect and a
 * remote drop take different paths.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Util;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Devices;
using NIRS_brinelix_HAL.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Android
{
    public class BleConnection : IConnection, IDisposable, IAsyncConnection
    {
        protected BluetoothGatt _bleGatt;

        protected BluetoothAdapter _bluetoothAdapter;

        protected BluetoothDevice _bluetoothLEDevice;

        protected BluetoothManager _bluetoothManager;

        protected GattCallback _gattCallback;

        protected BluetoothGattService _bluetoothGattServiceRead;

        protected BluetoothGattService _bluetoothGattServiceWrite;

        protected BluetoothGattCharacteristic _bluetoothGattCharacteristicRead;

        protected BluetoothGattCharacteristic _bluetoothGattCharacteristicWrite;

        /// <summary>
        /// Set before an intentional teardown so that OnDisconnected only signals the wait instead
        /// of tearing down again, and so that a Write retry loop stops. It is volatile because it
        /// is read on callback and task threads.
        /// </summary>
        protected volatile bool _disconnecting;
        /// <summary>
        /// Released by OnCharacteristicReadFinished when a characteristic read completes;
        /// WaitForCharacteristicsRead blocks on it.
        /// </summary>
        protected readonly ManualResetEventSlim ManualResetEventCharacteristics = new ManualResetEventSlim();
        protected readonly ManualResetEventSlim ManualResetEventServicesDiscovered = new ManualResetEventSlim();
        /// <summary>
        /// Released by OnDisconnected during an intentional teardown; WaitForDisconnect blocks on
        /// it.
        /// </summary>
        protected ManualResetEventSlim _manualResetEventDeviceDisconnected = new ManualResetEventSlim();
        /// <summary>
        /// Set by AddToBufferlist so that a ReadByteArray waiting on an empty queue wakes up.
        /// </summary>
        protected readonly ManualResetEventSlim ManualResetEventWaitForRead = new ManualResetEventSlim();
        /// <summary>
        /// Each entry is one whole notification value. Access locks the queue itself because the
        /// callback thread enqueues while readers drain.
        /// </summary>
        protected readonly Queue<byte[]> BufferList = new Queue<byte[]>();
        /// <summary>
        /// Log of received and sent packets that CommunicationHistory returns, capped at 100
        /// entries.
        /// </summary>
        protected readonly DeviceComList MessageList = new DeviceComList
        {
            MaxNumberOfEntries = 100
        };
        private bool _disposedValue;

        public int MaximumWriteSize { get; } = 240;

        public string CommunicationHistory => MessageList.GetMessages();

        public int ReadTimeout { get; set; } = 3000;

        public int WriteTimeout { get; set; } = 1000;

        /// <summary>
        /// Byte prefixes that decide which incoming packets raise DataReceived; an empty list means
        /// every packet does.
        /// </summary>
        public List<byte[]> FilterEventList { get; set; } = new List<byte[]>();

        public string Name { get; private set; }

        public ComInfo ComInfo { get; protected set; }

        public DeviceType DeviceType { get; protected set; }

        /// <summary>
        /// True once a GATT client and a device exist and no teardown is in progress; Initalize
        /// uses it to skip a second setup.
        /// </summary>
        private bool IsInitialized => _bleGatt != null && _bluetoothLEDevice != null && !_disconnecting;

        public string DeviceAddress { get; set; }

        public Context Context { get; protected set; }

        public event EventHandler DataReceived;

        public event EventHandler PortDisconnected;

        public event EventHandler CommunicationError;

        /// <summary>
        /// Grows by each queued packet's length in AddToBufferlist.
        /// </summary>
        public uint BytesToRead { get; set; }

        public Descriptor Descriptor => throw new NotSupportedException("Descriptor is not available for BLE connections.");

        public int BufferEntryCount => BufferList.Count;

        public bool IsConnected
        {
            get
            {
                if (_bluetoothManager == null)
                    return false;
                // Reports connected only when the system's list of GATT-connected devices contains
                // this device.
                return _bluetoothManager.GetConnectedDevices(ProfileType.Gatt).Contains(_bluetoothLEDevice);
            }
        }

        /// <summary>
        /// Validates the address, then runs the whole setup synchronously, so construction blocks
        /// while the name is read and can take seconds. Setup failures are logged inside Initalize,
        /// not thrown, so a constructed object may have no Name, ComInfo or DeviceType.
        /// </summary>
        public BleConnection(Context context, string identifier)
        {
            Context = context;
            DeviceAddress = identifier;
            if (identifier == null)
                throw new ArgumentException("DeviceIdentifier is null.");
            // Only the 17-character form, six two-digit hex bytes joined by colons, is accepted;
            // anything else fails before any Bluetooth call.
            if (identifier.Length != 17)
                throw new ArgumentException("DeviceIdentifier " + identifier + " malformed.");
            _gattCallback = new GattCallback(this);
            _bluetoothManager = (BluetoothManager)Context.GetSystemService("bluetooth");
            _bluetoothAdapter = _bluetoothManager.Adapter;
            Initalize();
        }

        /// <summary>
        /// The order of steps matters. The device object must exist before the GATT client is
        /// opened, and services must be populated before the name can be read. The name and the
        /// service list then feed ComInfo, which SDIdentifier maps to DeviceType.
        /// </summary>
        protected void Initalize()
        {
            if (IsInitialized)
            {
                Logger.Instance.LogDebug("Device already initalized", null);
            }
            else
            {
                SetBleDevice();
                SDIdentifier sdIdentifier = new SDIdentifier();
                // Without a device object no connection is attempted.
                if (_bluetoothLEDevice == null)
                    return;
                try
                {
                    DiscoverServices();
                    ReadBleName();
                    // Without a name no ComInfo is built and DeviceType keeps its previous value.
                    if (Name == null || Name == "")
                        return;
                    GenerateComInfo();
                    DeviceType = sdIdentifier.IdentifyDevice(ComInfo);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError(ex, null);
                }
            }
        }

        protected void SetBleDevice()
        {
            _bluetoothLEDevice = _bluetoothAdapter.GetRemoteDevice(DeviceAddress);
        }

        protected void CallDataReceived()
        {
            DataReceived?.Invoke(this, EventArgs.Empty);
        }

        protected void CallPortDisconnected()
        {
            PortDisconnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Polls because service discovery finishes asynchronously after the link comes up. It
        /// makes up to 100 attempts with 50 ms pauses from the second one on, so at most about 99 ×
        /// 50 = 4950 ms of sleeping before it gives up without a name. Once the Generic Access
        /// service is found the loop ends, whether or not the name read succeeded.
        /// </summary>
        protected void ReadBleName()
        {
            BluetoothGattService genericAccessService = null;
            int attempt = 0;
            while (genericAccessService == null && attempt < 100)
            {
                ++attempt;
                try
                {
                    if (attempt > 1)
                        Thread.Sleep(50);
                    // An empty list means discovery has not finished yet, so the loop tries again.
                    if (_bleGatt.Services.Count > 0)
                    {
                        using (genericAccessService = _bleGatt.Services.FirstOrDefault(s => s.Uuid.ToString().Equals(GattProperties.Generic.BluetoothGenericAccessService)))
                        {
                            if (genericAccessService == null)
                                continue;
                            if (genericAccessService.Characteristics.Count == 0)
                            {
                                Logger.Instance.LogDebug("DeviceAddress: " + DeviceAddress + " 'Generic Access' Service not found", null);
                                return;
                            }
                            using (BluetoothGattCharacteristic gattCharacteristic = genericAccessService.Characteristics.FirstOrDefault(s => s.Uuid.ToString().Equals(GattProperties.Generic.BluetoothDeviceName)))
                            {
                                if (gattCharacteristic == null)
                                {
                                    Logger.Instance.LogDebug("DeviceAddress: " + DeviceAddress + " 'Device Name' Characteristic not found", null);
                                    return;
                                }
                                // The read completes asynchronously. The value is taken only after
                                // the callback releases the wait or the 3-second timeout passes.
                                _bleGatt.ReadCharacteristic(gattCharacteristic);
                                WaitForCharacteristicsRead();
                                Name = gattCharacteristic.GetStringValue(0);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError(ex, null);
                }
            }
            Log.Info("AndroidBle", string.Format("ReadBleName Counter: {0}", attempt));
        }

        /// <summary>
        /// Records every discovered service UUID with the UUIDs of its characteristics, so ComInfo
        /// mirrors the GATT table as Android reports it at this moment.
        /// </summary>
        protected void GenerateComInfo()
        {
            ComInfo = new ComInfo(DeviceAddress, Name);
            using (IEnumerator<BluetoothGattService> enumerator = _bleGatt.Services.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BluetoothGattService service = enumerator.Current;
                    string serviceUuid = service.Uuid.ToString();
                    ComInfo.AddNewService(serviceUuid);
                    foreach (BluetoothGattCharacteristic characteristic in service.Characteristics)
                    {
                        ComInfo.AddToService(serviceUuid, characteristic.Uuid.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Teardown order: dispose the service wrappers, drop the device, ask the GATT client to
        /// disconnect, wait up to 4 s for OnDisconnected to confirm, then close and dispose the
        /// client. Exceptions are logged rather than thrown, so teardown does not throw from here.
        /// </summary>
        protected void DisposeBleServices()
        {
            if (_bleGatt != null)
            {
                try
                {
                    foreach (BluetoothGattService service in _bleGatt.Services)
                    {
                        try
                        {
                            service?.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.LogError(ex, null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError(ex, null);
                }
            }
            try
            {
                _bluetoothLEDevice?.Dispose();
                _bluetoothLEDevice = null;
                _bleGatt?.Disconnect();
                // Depends on _disconnecting already being set, so that OnDisconnected releases
                // this wait instead of starting another teardown.
                WaitForDisconnect();
                _bleGatt?.Close();
                _bleGatt?.Dispose();
                _bleGatt = null;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex, null);
            }
        }

        /// <summary>
        /// Opens the GATT client with autoConnect set to true and returns at once. Service
        /// discovery is started later by GattCallback, when the link reports Connected.
        /// </summary>
        protected void DiscoverServices()
        {
            _bleGatt = _bluetoothLEDevice.ConnectGatt(Context, true, _gattCallback);
            if (_bleGatt == null)
                throw new HalException("Could not create connection", HalError.HalErrorCode.HAL4100_CommunicationConnectionFailed, ErrorHandlingInstructions.Reconnect, null);
        }

        /// <summary>
        /// Reset first so that a signal from an earlier read is not taken for this one. A timeout
        /// is not reported, so the caller reads whatever value the characteristic holds.
        /// </summary>
        private void WaitForCharacteristicsRead()
        {
            ManualResetEventCharacteristics.Reset();
            ManualResetEventCharacteristics.Wait(3000);
        }

        protected void WaitForDisconnect()
        {
            _manualResetEventDeviceDisconnected.Reset();
            _manualResetEventDeviceDisconnected.Wait(4000);
        }

        /// <summary>
        /// Re-runs setup if the object was torn down, clears the teardown flag, then looks up the
        /// characteristics for the identified DeviceType. Writing the enable-notification value to
        /// the read characteristic's first descriptor makes the peripheral push data, which
        /// GattCallback forwards to AddToBufferlist. Returns false when any of the four lookups
        /// fails.
        /// </summary>
        public virtual bool Connect()
        {
            Initalize();
            _disconnecting = false;
            if (GetServicesAndCharacteristics())
            {
                _bleGatt.SetCharacteristicNotification(_bluetoothGattCharacteristicRead, true);
                BluetoothGattDescriptor descriptor = _bluetoothGattCharacteristicRead.Descriptors[0];
                descriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                _bleGatt.WriteDescriptor(descriptor);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The service and characteristic UUIDs come from SDHelper for the current DeviceType. Both
        /// services and both characteristics must resolve for true.
        /// </summary>
        private bool GetServicesAndCharacteristics()
        {
            _bluetoothGattServiceRead = _bleGatt.Services.FirstOrDefault(s => s.Uuid.ToString().Equals(SDHelper.GetGattServiceRead(DeviceType)));
            _bluetoothGattServiceWrite = _bleGatt.Services.FirstOrDefault(s => s.Uuid.ToString().Equals(SDHelper.GetGattServiceWrite(DeviceType)));
            if (_bluetoothGattServiceRead == null || _bluetoothGattServiceWrite == null)
                return false;

            _bluetoothGattCharacteristicRead = _bluetoothGattServiceRead.Characteristics.FirstOrDefault(s => s.Uuid.ToString().Equals(SDHelper.GetGattCharacteristicRead(DeviceType)));
            _bluetoothGattCharacteristicWrite = _bluetoothGattServiceWrite.Characteristics.FirstOrDefault(s => s.Uuid.ToString().Equals(SDHelper.GetGattCharacteristicWrite(DeviceType)));
            if (_bluetoothGattCharacteristicRead != null && _bluetoothGattCharacteristicWrite != null)
                return true;

            return false;
        }

        public void Disconnect()
        {
            // The flag is set before teardown so that the disconnect callback that follows is
            // treated as expected.
            _disconnecting = true;
            DisposeBleServices();
        }

        public ConnectionType GetConnectionType()
        {
            return ConnectionType.BLE;
        }

        /// <summary>
        /// Runs on the Bluetooth callback thread for each notification. Each filter is tested as a
        /// prefix: filter {0x01, 0x02} matches data {0x01, 0x02, 0x07} but not {0x01}, which fails
        /// at index 1 because the data is shorter. A match raises DataReceived and returns without
        /// setting the read event. If filters exist and none matches, only the read event is set;
        /// with no filters, both happen.
        /// </summary>
        public void AddToBufferlist(byte[] data)
        {
            MessageList.AddMessage(true, data);
            lock (BufferList)
            {
                BufferList.Enqueue(data);
                BytesToRead += (uint)data.Count();
            }

            if (FilterEventList.Count > 0)
            {
                foreach (byte[] filterEvent in FilterEventList)
                {
                    var isMatch = true;
                    for (var i = 0; i < filterEvent.Length; i++)
                    {
                        if (i >= data.Length || data[i] != filterEvent[i])
                        {
                            isMatch = false;
                            break;
                        }
                    }
                    if (isMatch)
                    {
                        CallDataReceived();
                        return;
                    }
                }
            }
            else
            {
                CallDataReceived();
            }
            ManualResetEventWaitForRead.Set();
        }

        /// <summary>
        /// Drains every queued packet at once under the lock, oldest first. It returns an empty
        /// array when nothing is queued.
        /// </summary>
        public byte[][] ReadBuffer()
        {
            byte[][] array;
            lock (BufferList)
            {
                array = BufferList.ToArray();
                BufferList.Clear();
            }

            return array;
        }

        /// <summary>
        /// Each call yields exactly one queued notification packet on a pool thread. A nonzero
        /// count is refused because packets are never split.
        /// </summary>
        public Task<byte[]> ReadAsync(uint count = 0)
        {
            if (count != 0)
                throw new NotSupportedException("Android.BleConnection doesn't support partial read of byte arrays.");
            return Task.Run(() => ReadByteArray());
        }

        /// <summary>
        /// Waits up to ReadTimeout (3000 ms by default) only when the queue is empty. If
        /// AddToBufferlist does not set the event in time, a TimeoutException is thrown; otherwise
        /// the oldest packet is dequeued.
        /// </summary>
        private byte[] ReadByteArray()
        {
            if (BufferList.Count == 0)
            {
                ManualResetEventWaitForRead.Reset();
                ManualResetEventWaitForRead.Wait(ReadTimeout);
                if (!ManualResetEventWaitForRead.IsSet)
                    throw new TimeoutException($"No answer received within {ReadTimeout}");
            }
            byte[] packet;
            lock (BufferList)
            {
                packet = BufferList.Dequeue();
            }
            MessageList.AddMessage(true, packet);
            return packet;
        }

        public Task WriteAsync(byte[] message)
        {
            return Task.Run(() => Write(message));
        }

        public void Write(string command)
        {
            // ASCII encoding turns characters outside the 7-bit range into '?'.
            Write(System.Text.Encoding.ASCII.GetBytes(command));
        }

        /// <summary>
        /// Stores the payload on the write characteristic once, then retries WriteCharacteristic up
        /// to 150 times, pausing 10 ms after each refusal: roughly 1.5 s plus call time. A teardown
        /// in progress ends the loop without logging. Running out of attempts records the failure
        /// and raises CommunicationError instead of throwing.
        /// </summary>
        public virtual void Write(byte[] message)
        {
            _bluetoothGattCharacteristicWrite.SetValue(message);
            bool written = false;
            int attempts = 0;
            while (!written && attempts < 150)
            {
                if (_disconnecting)
                    return;
                ++attempts;
                try
                {
                    written = _bleGatt.WriteCharacteristic(_bluetoothGattCharacteristicWrite);
                }
                catch (Exception ex)
                {
                    // Exceptions during a teardown are expected, so they are not logged.
                    if (!_disconnecting)
                        Logger.BaseInstance.LogError(ex);
                }
                if (!written)
                    Thread.Sleep(10);
            }
            if (!written)
            {
                MessageList.AddMessage(false, message, "Sent failed:");
                Log.Error("AndroidBle", string.Format("Write failed! WriteCharacteristic Counter: {0}", attempts));
                CommunicationError?.Invoke(this, EventArgs.Empty);
            }
            else
                MessageList.AddMessage(false, message, "Sent success:");
        }

        internal void OnCharacteristicReadFinished()
        {
            ManualResetEventCharacteristics.Set();
        }

        /// <summary>
        /// Called from GattCallback on a Disconnected state. During an intentional teardown it only
        /// releases WaitForDisconnect. Otherwise the drop is unexpected, so it tears down the
        /// connection itself, raises PortDisconnected and logs the address and name.
        /// </summary>
        internal void OnDisconnected()
        {
            if (!_disconnecting)
            {
                Disconnect();
                PortDisconnected?.Invoke(this, EventArgs.Empty);
                Logger.BaseInstance.LogInfo("BleConnection.OnDisconnected", new Dictionary<string, string>
                {
                    {
                        "DeviceIdentifier",
                        DeviceAddress
                    },
                    {
                        "BluetoothName",
                        Name ?? (_bluetoothLEDevice != null ? _bluetoothLEDevice.Name : "BleName and _bluetoothLEDevice are null")
                    }
                });
            }
            else
                _manualResetEventDeviceDisconnected.Set();
        }

        /// <summary>
        /// Runs only once. An explicit dispose disconnects and raises PortDisconnected, and
        /// exceptions are logged rather than thrown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposedValue)
                return;
            if (disposing)
            {
                try
                {
                    Disconnect();
                    PortDisconnected?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError(ex, null);
                }
            }

            _disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
