using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Manager;
using Spectrometer;

namespace NIRSbrineLix.Tests.Hal
{
    /// <summary>A connection that carries the simulated D01: writes go to it, its packets are queued for reads.</summary>
    internal class SimulatorConnection : IConnection, IAsyncConnection
    {
        private readonly SimulatedTriNirsD01 _device;
        private readonly ConnectionType _type;
        private readonly Queue<byte[]> _packets = new Queue<byte[]>();

        public SimulatorConnection(SimulatedTriNirsD01 device, ConnectionType type, string address)
        {
            _device = device;
            _type = type;
            DeviceAddress = address;
            _device.Ble = type == ConnectionType.BLE;
        }

        public event EventHandler CommunicationError;
        public event EventHandler DataReceived;
        public event EventHandler PortDisconnected;
        public ComInfo ComInfo => new ComInfo(DeviceAddress, Name);
        public string DeviceAddress { get; set; }
        public bool IsConnected { get; private set; }
        public int ReadTimeout { get; set; } = 500;
        public int WriteTimeout { get; set; } = 500;
        public int BufferEntryCount { get { lock (_packets) return _packets.Count; } }
        public string Name => _device.Name;
        public DeviceType DeviceType => _type == ConnectionType.BLE ? DeviceTypes.CheckIfSupported(Name) : DeviceTypes.UNDEFINED;
        public List<byte[]> FilterEventList { get; set; } = new List<byte[]>();
        public int MaximumWriteSize => 240;
        public string CommunicationHistory => "";
        public Descriptor Descriptor => null;

        public bool Connect() => IsConnected = true;
        public void Disconnect() => IsConnected = false;
        public void Dispose() => IsConnected = false;
        public ConnectionType GetConnectionType() => _type;

        public byte[][] ReadBuffer()
        {
            lock (_packets)
            {
                var all = _packets.ToArray();
                _packets.Clear();
                return all;
            }
        }

        public void Write(byte[] msg)
        {
            if (!IsConnected) throw new InvalidOperationException("not connected");
            foreach (var packet in _device.Receive(msg))
            {
                lock (_packets)
                {
                    _packets.Enqueue(packet);
                    // As the BLE connection does: with a filter set, only matching packets raise DataReceived.
                    if (FilterEventList.Count > 0 && !FilterEventList.Any(f => packet.Take(f.Length).SequenceEqual(f)))
                    {
                        Monitor.PulseAll(_packets);
                        continue;
                    }
                }
                DataReceived?.Invoke(this, EventArgs.Empty);
                lock (_packets) Monitor.PulseAll(_packets);
            }
        }

        public Task WriteAsync(byte[] msg)
        {
            Write(msg);
            return Task.CompletedTask;
        }

        public Task<byte[]> ReadAsync(uint count = 0) => Task.Run(() =>
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(ReadTimeout);
            lock (_packets)
            {
                while (_packets.Count == 0)
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_packets, left))
                        throw new TimeoutException($"No answer received within {ReadTimeout}");
                }
                return _packets.Dequeue();
            }
        });
    }

    /// <summary>Factory and enumerator that offer the simulated device at one address.</summary>
    internal class SimulatorFactory : IConnectionFactory, IEnumerator
    {
        private readonly SimulatedTriNirsD01 _device;
        private readonly ConnectionType _type;
        private readonly string _address;
        private bool _scanning;

        public SimulatorFactory(SimulatedTriNirsD01 device, ConnectionType type, string address)
        {
            _device = device;
            _type = type;
            _address = address;
        }

        public event EventHandler<DeviceAddressAddedEventArgs> DeviceAdded;
        public event EventHandler EnumerationCompleted;
        public ConnectionType GetConnectionType() => _type;
        public IConnection GetSDConnection(string deviceAddress) => new SimulatorConnection(_device, _type, deviceAddress);
        public IEnumerator GetSDEnumerator() => this;
        public ComInfo GetComInfo(string deviceAddress) => new ComInfo(deviceAddress, _device.Name);
        public string[] GetDeviceAddresses() => new[] { _address };
        public bool IsScanning() => _scanning;
        public bool ScanForDevicesStop() => !(_scanning = false);
        public void Dispose() { }

        public bool ScanForDevicesStart()
        {
            _scanning = true;
            if (_type == ConnectionType.BLE)
            {
                DeviceAdded?.Invoke(this, new DeviceAddressAddedEventArgs(_address, _type));
                EnumerationCompleted?.Invoke(this, EventArgs.Empty);
            }
            return true;
        }
    }

    internal class SimulatorManager : SDManager
    {
        public SimulatorManager(params IConnectionFactory[] factories) : base(factories) { }
    }
}
