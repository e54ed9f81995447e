/*
 * Finds devices through one enumerator per connection factory, keeps a list of DeviceInfo with no
 * repeated addresses, and creates device objects for callers. The constructor asks each factory
 * for an enumerator and subscribes to its DeviceAdded event, plus EnumerationCompleted for BLE.
 * GetDeviceList runs PrivGetDeviceList on a background thread. That method walks the enumerators,
 * and GenerateDeviceList turns each address into ComInfo and passes it through AddNewDeviceToList
 * and AddDeviceConnectionInfoToList, which raise DeviceListUpdated for each new entry;
 * DeviceListCompleted carries the combined result. One ManualResetEventSlim is shared by the scan
 * waits, BLE completion and StopBleEnumerating.
 */
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace NIRS_brinelix_HAL.Manager
{
    public abstract class SDManager : ISDManager, IDisposable
    {
        protected readonly IEnumerable<IConnectionFactory> Factories;
        /// <summary>
        /// Built once in the constructor with event handlers attached; Dispose detaches the
        /// handlers and empties the list.
        /// </summary>
        protected readonly List<IEnumerator> Enumerators;
        private readonly SDIdentifier _sdIdentifier;
        private readonly SDCreator _sdCreator;

        protected ConnectionType _connectionType;
        protected IDevice _device;
        protected string _devConAddr = string.Empty;        
        protected string _deviceID = string.Empty;
        /// <summary>
        /// Holds the entries for the enumerator being processed. GenerateDeviceList replaces it
        /// with a new list each time, and AddDeviceConnectionInfoToList locks it while checking for
        /// duplicates.
        /// </summary>
        private List<DeviceInfo> _deviceInfoList = new List<DeviceInfo>();        
        private Thread _getDeviceListThread;
        /// <summary>
        /// BLE EnumerationCompleted and StopBleEnumerating set this event; GenerateDeviceList
        /// resets it after starting a scan and then waits on it with a timeout.
        /// </summary>
        protected readonly ManualResetEventSlim ManualResetEventWaitEnumerationCompleted = new ManualResetEventSlim(false);
        protected ManualResetEventSlim _manualResetEventWaitingForRead = new ManualResetEventSlim(false);
        protected bool _disposedValue;
        /// <summary>
        /// Stays true except while a BLE scan runs in GenerateDeviceList; StopBleEnumerating sets
        /// it back to true to end the address loop early.
        /// </summary>
        private bool _scanForDevicesCanceled = true;
        public event EventHandler<DeviceInfoListEventArgs> DeviceListCompleted;
        public event EventHandler<DeviceInfoEventArgs> DeviceListUpdated;
        public event EventHandler PermissionError;
        public event EventHandler BluetoothUnavailableError;
        public event EventHandler<ConnectionErrorEventArgs> ConnectionError;

        public SDManager(IEnumerable<IConnectionFactory> factories)
        {
            Factories = factories;
            _sdIdentifier = new SDIdentifier();
            _sdCreator = new SDCreator(Factories);
            Enumerators = CreateEnumerators();
        }

        /// <summary>
        /// A factory that returns a null enumerator is skipped, and one that throws is logged and
        /// skipped, so the list can be shorter than Factories. Only enumerators from BLE factories
        /// get the completion handler.
        /// </summary>
        private List<IEnumerator> CreateEnumerators()
        {
            List<IEnumerator> enumerators = new List<IEnumerator>();
            Factories.ToList().ForEach(f =>
            {
                try
                {
                    IEnumerator enumerator = f.GetSDEnumerator();
                    if (enumerator == null) return;

                    enumerator.DeviceAdded += OnIdentifierAdded;
                    if (f.GetConnectionType().Equals(ConnectionType.BLE))
                    {
                        enumerator.EnumerationCompleted += BleEnumerator_EnumerationCompleted;
                    }
                    enumerators.Add(enumerator);
                }
                catch (Exception e)
                {
                    Logger.Instance.LogError(e);
                }
            });
            return enumerators;
        }

        private void BleEnumerator_EnumerationCompleted(object sender, EventArgs e)
        {
            ManualResetEventWaitEnumerationCompleted.Set();
        }

        public IDevice GetDevice(DeviceInfo info)
        {
            return GetDevice(info.ConnectionType, info.DeviceAddress);
        }

        /// <summary>
        /// Any BLE enumerator still scanning is stopped before the device is created. The result is
        /// also kept in _device, which Dispose disposes. The address is passed on whatever the
        /// connection type.
        /// </summary>
        public IDevice GetDevice(ConnectionType connectionType, string deviceBluetoothIdentifier)
        {
            Enumerators
                .FindAll(enumerator => enumerator.GetConnectionType().Equals(ConnectionType.BLE) && enumerator.IsScanning())
                .ForEach(enumerator =>
                {
                    enumerator.ScanForDevicesStop();
                });
            _device = _sdCreator.CreateDevice(connectionType, deviceBluetoothIdentifier);
            return _device;
        }

        /// <summary>
        /// A new thread starts only when there is none or the previous one has finished. A call
        /// made while a listing is running is ignored, including its connectionType.
        /// </summary>
        public void GetDeviceList(ConnectionType connectionType = ConnectionType.NONE)
        {
            if (_getDeviceListThread == null)
            {
                _getDeviceListThread = new Thread(() => PrivGetDeviceList(connectionType));
                _getDeviceListThread.Start();
            }
            else if (!_getDeviceListThread.IsAlive)
            {
                _getDeviceListThread = new Thread(() => PrivGetDeviceList(connectionType));
                _getDeviceListThread.Start();
            }
        }

        /// <summary>
        /// A null comInfo adds nothing. BLE entries are built from the advertised name. Other
        /// connection types open a connection, probe it and copy the device's own DeviceInfo.
        /// </summary>
        protected void AddNewDeviceToList(ComInfo comInfo, ConnectionType connectionType)
        {
            if (comInfo == null) return;

            DeviceInfo deviceInfo;

            if (connectionType == ConnectionType.BLE)
            {
                DeviceType type = DeviceTypes.UNDEFINED;
                try
                {
                    // If identification throws, the type stays UNDEFINED, so the entry is dropped
                    // by the check below after logging.
                    type = _sdIdentifier.IdentifyDevice(comInfo);
                }
                catch (Exception ex)
                {
                    if (_sdIdentifier != null)
                    {
                        Logger.Instance.LogWarning("AddNewDeviceToList _sdIdentifier.GetType(): " + _sdIdentifier.GetType());
                    }
                    else
                    {
                        Logger.Instance.LogWarning("AddNewDeviceToList _sdIdentifier.GetType(): NULL!");
                    }
                    if (comInfo != null)
                    {
                        Logger.Instance.LogWarning("AddNewDeviceToList comInfo: " + comInfo.GetType());
                        Logger.Instance.LogWarning("AddNewDeviceToList comInfo.ToString(): " + comInfo.ToString());
                    }
                    else
                    {
                        Logger.Instance.LogWarning("AddNewDeviceToList comInfo: NULL!");
                    }
                    Logger.Instance.LogError(ex);
                }
                // The name needs at least one space. For a name "A B C", Split(' ') gives
                // ["A","B","C"], and element 1, "B", becomes DeviceId.
                if (type.Equals(DeviceTypes.UNDEFINED) || comInfo.Name.IndexOf(' ') == -1)
                {
                    return;
                }
                string realName = comInfo.Name.Split(' ')[1]; //e.g triNIRSx-013-004-010
                deviceInfo = new DeviceInfo()
                {
                    ConnectionType = connectionType,
                    DeviceType = type,
                    DeviceId = realName,
                    DeviceName = comInfo.Name,
                    DeviceAddress = comInfo.Address
                };
            }
            else
            {
                // Uses the first factory whose connection type matches; with none, the address is
                // logged and skipped.
                IConnectionFactory factory = Factories.FirstOrDefault(f => f.GetConnectionType().Equals(connectionType)); // e.g SerialConnection
                if (factory == null)
                {
                    Logger.Instance.LogWarning("Cannot obtain cdc factory for " + comInfo.Address);
                    return;
                }
                // CheckDevice returns null when the connection is not a recognised device. The
                // using block disposes the probed device once its DeviceInfo has been read.
                using (IDevice device = _sdIdentifier.CheckDevice(factory.GetSDConnection(comInfo.Address)))
                {
                    if (device == null) return;

                    // A failed initialisation is only logged; the entry is still added if
                    // DeviceInfo is set.
                    if (!device.InitializeDevice())
                    {
                        Logger.Instance.LogWarning("InitializeDevice Failed", new Dictionary<string, string>
                        {
                            { "Caller Method", "AddNewDeviceToList" },
                            { "DeviceAddress", comInfo.Address ?? "" },
                            { "Connection Type", factory.GetConnectionType() + ""}

                        });
                    }

                    if (device.DeviceInfo == null) return;

                    deviceInfo = device.DeviceInfo;
                }
            }
            AddDeviceConnectionInfoToList(deviceInfo);
        }

        protected void AddDeviceConnectionInfoToList(DeviceInfo deviceConnectionInfo)
        {
            // An address already in the list is ignored, so each address is reported once per
            // list. DeviceListUpdated is raised while the lock is held, so handlers run under it.
            lock (_deviceInfoList)
            {
                if (_sdIdentifier.FindDeviceAddress(deviceConnectionInfo.DeviceAddress, _deviceInfoList))
                {
                    return;
                }
                _deviceInfoList.Add(deviceConnectionInfo);
                DeviceListUpdated?.Invoke(this, new DeviceInfoEventArgs(deviceConnectionInfo));
            }
        }

        /// <summary>
        /// Raised by an enumerator as it finds an address, so it can run during a scan on the
        /// enumerator's own thread. It adds to the list that GenerateDeviceList is filling.
        /// </summary>
        protected void OnIdentifierAdded(object sender, DeviceAddressAddedEventArgs e)
        {
            ComInfo comInfo = _sdCreator.GetComInfo(e.DeviceAddress, e.ConnectionType, _deviceInfoList);
            AddNewDeviceToList(comInfo, e.ConnectionType);
        }

        /// <summary>
        /// Because the shared list is replaced first, the returned list holds only what this
        /// enumerator found. Types other than Provisioning, CDC and BLE return an empty list.
        /// </summary>
        protected List<DeviceInfo> GenerateDeviceList(IEnumerator deviceEnumerator)
        {
            _deviceInfoList = new List<DeviceInfo>();

            switch (deviceEnumerator.GetConnectionType())
            {
                case ConnectionType.Provisioning:
                    deviceEnumerator.ScanForDevicesStart();
                    // Waits up to 1 second. In this class only StopBleEnumerating sets the event
                    // for this type, so the wait usually runs the full second before the addresses
                    // are read.
                    ManualResetEventWaitEnumerationCompleted.Reset();
                    ManualResetEventWaitEnumerationCompleted.Wait(1000);
                    deviceEnumerator.ScanForDevicesStop();

                    foreach (string add in deviceEnumerator.GetDeviceAddresses())
                    {
                        var conType = deviceEnumerator.GetConnectionType();
                        ComInfo comInfo = _sdCreator.GetComInfo(add, conType, _deviceInfoList);
                        AddNewDeviceToList(comInfo, conType);
                    }
                    break;

                case ConnectionType.CDC:
                    // CDC needs no scan; the enumerator's current addresses are probed one at a
                    // time.
                    foreach (string add in deviceEnumerator.GetDeviceAddresses())
                    {
                        var conType = deviceEnumerator.GetConnectionType();
                        ComInfo comInfo = _sdCreator.GetComInfo(add, conType, _deviceInfoList);
                        AddNewDeviceToList(comInfo, conType);
                    }
                    break;

                case ConnectionType.BLE:
                    // Clears the cancel flag before starting, so a StopBleEnumerating call from
                    // here on ends the loop below.
                    _scanForDevicesCanceled = false;
                    deviceEnumerator.ScanForDevicesStart();
                    ManualResetEventWaitEnumerationCompleted.Reset();
                    // Waits until the enumerator reports completion, StopBleEnumerating is called,
                    // or 30 seconds pass, and then always stops the scan.
                    ManualResetEventWaitEnumerationCompleted.Wait(30 * 1000);
                    deviceEnumerator.ScanForDevicesStop();
                    // Collect all infos first
                    foreach (string add in deviceEnumerator.GetDeviceAddresses())
                    {
                        // After cancellation, the entries collected so far are returned at once
                        // and the rest are skipped.
                        if (_scanForDevicesCanceled)
                        {
                            return _deviceInfoList;
                        }
                        // Addresses already added through DeviceAdded during the scan are not
                        // resolved a second time.
                        if (!_sdIdentifier.FindDeviceAddress(add, _deviceInfoList))
                        {
                            Logger.BaseInstance.LogInfo($"GenerateDeviceList: deviceAddress {add} not found in _deviceConnectionInfoList");
                            var conType = deviceEnumerator.GetConnectionType();
                            ComInfo comInfo = _sdCreator.GetComInfo(add, conType, _deviceInfoList);
                            AddNewDeviceToList(comInfo, conType);
                        }
                    }
                    break;
            }

            return _deviceInfoList;
        }

        /// <summary>
        /// NONE walks a copy of every enumerator; any other value walks only the enumerators of
        /// that type. Each enumerator's list is appended in order, and the completed event is
        /// raised once from the worker thread.
        /// </summary>
        protected void PrivGetDeviceList(ConnectionType connectionType = ConnectionType.NONE)
        {
            var deviceList = new List<DeviceInfo>();

            (ConnectionType.NONE.Equals(connectionType) ? new List<IEnumerator>(Enumerators) : Enumerators.FindAll(enumerator => enumerator.GetConnectionType() == connectionType))
                .ForEach(enumerator =>
                {
                    deviceList.AddRange(GenerateDeviceList(enumerator));
                });
            DeviceListCompleted?.Invoke(this, new DeviceInfoListEventArgs(deviceList));
        }

        /// <summary>
        /// Setting the event as well as the flag ends a BLE wait early, and the address loop then
        /// returns a partial list.
        /// </summary>
        public void StopBleEnumerating()
        {
            _scanForDevicesCanceled = true;
            ManualResetEventWaitEnumerationCompleted.Set();
        }

        #region IDisposable Support 
        ~SDManager()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposedValue stops a second call from doing the work again. The finalizer runs this
        /// with disposing false and takes the same path, disposing _device and detaching handlers;
        /// errors from single enumerators are logged so the rest are still detached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _device?.Dispose();
                _disposedValue = true;
                Enumerators.ForEach(enumerator =>
                {
                    try
                    {
                        enumerator.DeviceAdded -= OnIdentifierAdded;
                        if (enumerator.GetConnectionType().Equals(ConnectionType.BLE))
                        {
                            enumerator.EnumerationCompleted -= BleEnumerator_EnumerationCompleted;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.LogError(e);
                    }
                });
                Enumerators.Clear();
            }
        }
        #endregion
    }
}
