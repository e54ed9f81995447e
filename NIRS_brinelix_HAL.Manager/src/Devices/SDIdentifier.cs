/*
 * Probes connections to decide which supported NIRS device is behind them, and builds the matching
 * device object. CheckCdc and CheckBle walk the addresses an enumerator reports, open one
 * connection per address and pass it to CheckDevice. CheckDevice connects and then branches on the
 * connection's DeviceType: a binary request/acknowledge probe in CheckNirOne, a newline-terminated
 * text query in CheckTriNIRSD0X, or the type's own factory. The text query waits on the shared
 * event in SDHelper, which is reset before the write and set by a DataReceived handler. The first
 * address that yields a device ends the scan. The remaining helpers filter Bluetooth addresses by
 * vendor prefix and by whether they are already listed.
 */
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Device.TriNIRSD0X;
using NIRS_brinelix_HAL.Manager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// This File contains all functions to check if a given device is Connected or not
    /// </summary>
    public class SDIdentifier
    {
        /// <summary>
        /// Identifies the Device-Type from the File DeviceTypes
        /// </summary>
        /// <param name="comInfo">Containts Identifiers from the DeviceEnumerators like Nodename, Guid, ..</param>
        /// <returns>retruns if the DeviceType is Supported by comparing the Identifiers with the Resouce-File</returns>
        public DeviceType IdentifyDevice(ComInfo comInfo)
        {
            // A null ComInfo maps straight to UNDEFINED; otherwise only the Name is matched
            // against the supported types.
            if (comInfo == null) return DeviceTypes.UNDEFINED;
            return DeviceTypes.CheckIfSupported(comInfo.Name);
        }

        /// <summary>
        /// Builds a Determined DeviceInstance if it is a NIRone-Device.
        /// </summary>
        /// <param name="device">Connection to a SD-Device.</param>
        /// <returns>Instance of a Device</returns>
        public IDevice CheckNirOne(IConnection device)
        {
            Logger.Instance.LogDebug($"Device is {device.GetType()}", null, nameof(CheckNirOne));
            // Fixed binary request; the reply is judged only by SDHelper.IsAsciiChar, not by its
            // payload.
            byte[] request =
            {
                0xAB,
                0x00,
                0x04,
                0x01, 0x00, 0x00, 0x00,
                0xBB
            };
            device.Write(request);

            Int32 timeout_ms = 1000;
            byte[][] response = device.ReadBuffer();
            // Polls ReadBuffer up to 1000 times with a 1 ms sleep between tries, so the wait is at
            // least about one second when nothing arrives. It stops as soon as any chunk is
            // buffered.
            for (int i = 0; i < timeout_ms && response.Length == 0; i++, response = device.ReadBuffer())
            {
                Thread.Sleep(1); // wait for reply
            }

            // Only the first buffered chunk is inspected, so a reply split across chunks is judged
            // by its first piece.
            if (SDHelper.IsAsciiChar(response))
            {
                Logger.Instance.LogDebug("DevTriNIRone Found", null, nameof(CheckNirOne));
                // The connection is disconnected before it is handed to DevTriNirOne, so that
                // class receives a closed connection.
                device.Disconnect();
                return new DevTriNirOne(device);
            }

            device.Disconnect();
            return null;
        }

        /// <summary>
        /// Requests the device type over a given connection and builds the matching triNIRS D0X device
        /// </summary>
        /// <param name="sdConnection">SD-Connection</param>
        /// <returns>Instance of a Device, null if not supported</returns>
        public IDevice CheckTriNIRSD0X(IConnection sdConnection)
        {
            // The event is shared through SDHelper, so it must be reset before subscribing;
            // otherwise a Set left over from an earlier probe would let the Wait below return at
            // once.
            SDHelper.ManualResetEventWaitingForRead.Reset();
            sdConnection.DataReceived += CheckDevice_DataReceived;

            string deviceType;

            try
            {
                // Sends the device-type query as one ASCII line. WriteLine logs and swallows its
                // own exceptions rather than rethrowing them.
                WriteLine(DeviceCommandsHelper.GetDeviceType.ToString(), sdConnection);
            }
            catch (TimeoutException exception)
            {
                Logger.Instance.LogDebug("Writing to " + sdConnection.DeviceAddress + " failed.", null, nameof(CheckTriNIRSD0X));
                sdConnection.DataReceived -= CheckDevice_DataReceived;
                Logger.Instance.LogError(exception);
                return null;
            }

            try
            {
                // Waits up to 1000 ms for DataReceived. The bool result is ignored, so on timeout
                // ReadLine still runs and simply gets whatever is buffered, possibly an empty
                // string.
                SDHelper.ManualResetEventWaitingForRead.Wait(1000);
                deviceType = ReadLine(sdConnection);
            }
            catch (TimeoutException exception)
            {
                Logger.Instance.LogDebug("Reading from " + sdConnection.DeviceAddress + " failed.", null, nameof(CheckTriNIRSD0X));
                sdConnection.DataReceived -= CheckDevice_DataReceived;
                sdConnection.Disconnect();
                Logger.Instance.LogError(exception);
                return null;
            }

            // Unsubscribes on the success path too, so later data on this connection no longer
            // touches the shared event.
            sdConnection.DataReceived -= CheckDevice_DataReceived;

            if (String.IsNullOrEmpty(deviceType))
                Logger.Instance.LogDebug("No response from " + sdConnection.DeviceAddress, null, nameof(CheckTriNIRSD0X));
            else
                Logger.Instance.LogDebug("DeviceType: " + deviceType + " ", null, nameof(CheckTriNIRSD0X));

            // The full reply line, including any prefix, is what gets matched against the
            // supported types.
            DeviceType dev = DeviceTypes.CheckIfSupported(deviceType);
            // The probe connection is closed here. The device classes below reopen it through
            // their own Connect call.
            sdConnection.Disconnect();

            // Replies of five characters or fewer are treated as unrecognised. The log below skips
            // the first six characters, so a six-character reply logs an empty name.
            if (deviceType.Length > 5)
            {
                Logger.Instance.LogDebug("Gefunden: " + deviceType.Substring(6).Trim(), null, nameof(CheckTriNIRSD0X));

                // D01 and SYS_IR_R_B share one implementation, as do D02 and SYS_IR_F_T below; a
                // matched type that is none of these falls through to null.
                if (dev.IsOneOf(DeviceTypes.triNIRSD01, DeviceTypes.SYS_IR_R_B))
                {
                    DevTriNirsD01 returnDevice = new DevTriNirsD01();
                    returnDevice.Connect(sdConnection);
                    return returnDevice;
                }

                if (dev.IsOneOf(DeviceTypes.triNIRSD02, DeviceTypes.SYS_IR_F_T))
                {
                    DevTriNirsD02 returnDevice = new DevTriNirsD02();
                    returnDevice.Connect(sdConnection);
                    return returnDevice;
                }

                if (dev.IsOneOf(DeviceTypes.SYS_IR_R_P))
                {
                    DevTriNirsDPiano returnDevice = new DevTriNirsDPiano();
                    returnDevice.Connect(sdConnection);
                    return returnDevice;
                }

                if (dev.IsOneOf(DeviceTypes.UNDEFINED))
                    return null;
            }

            return null;
        }

        private string ReadLine(IConnection deviceConnection)
        {
            // Joins every buffered chunk into one list before looking for the line end.
            byte[][] bytes = deviceConnection.ReadBuffer();
            List<byte> bytelist = new List<byte>();

            foreach (byte[] item in bytes)
                bytelist.AddRange(item);

            // Over Bluetooth, except for Specta devices, the first received byte is dropped. For
            // example, chunks {7,65,66} and {10} become 65,66,10, which reads as "AB".
            if (deviceConnection.GetConnectionType() == ConnectionType.BLUETOOTH && !deviceConnection.DeviceType.IsSpectaDevice)
                bytelist = bytelist.Skip(1).ToList();

            int index = bytelist.FindIndex(x => x == 10); // 0x0A is 10 as decimal

            // Without a newline nothing is returned at all, even if bytes arrived; the newline
            // itself is never part of the result.
            if (index == -1)
                return "";
            else
                return Encoding.ASCII.GetString(bytelist.GetRange(0, index).ToArray());
        }

        [Obsolete("Duplicate of CheckDevice.")]
        public IDevice DeviceFactory(IConnection connection)
        {
            if (connection == null) return null;
            // A connection without a DeviceType is closed and rejected before anything else is
            // tried.
            if (connection.DeviceType == null)
            {
                connection.Disconnect();
                return null;
            }
            // A type that can build itself takes precedence over the connection-type switch below.
            if (connection.DeviceType.CanCreate())
                return connection.DeviceType.Factory(connection);
            switch (connection.GetConnectionType())
            {
                case ConnectionType.CDC:
                    // Only CDC connections are actually probed; this path connects through
                    // CheckDevice.
                    return CheckDevice(connection);
                case ConnectionType.BLUETOOTH:
                    {
                        // Bluetooth connections are not probed: the device class is chosen from
                        // the DeviceType already set on the connection, and the device then
                        // connects itself.
                        if (connection.DeviceType.Equals(DeviceTypes.triNIRSD01) || connection.DeviceType.Equals(DeviceTypes.SYS_IR_R_B))
                        {
                            DevTriNirsD01 returnDevice = new DevTriNirsD01();
                            returnDevice.Connect(connection);
                            return returnDevice;
                        }
                        else if (connection.DeviceType.Equals(DeviceTypes.triNIRSD02) || connection.DeviceType.Equals(DeviceTypes.SYS_IR_F_T))
                        {
                            DevTriNirsD02 returnDevice = new DevTriNirsD02();
                            returnDevice.Connect(connection);
                            return returnDevice;
                        }
                        else if (connection.DeviceType.Equals(DeviceTypes.SYS_IR_R_P))
                        {
                            DevTriNirsDPiano returnDevice = new DevTriNirsDPiano();
                            returnDevice.Connect(connection);
                            return returnDevice;
                        }
                        else if (connection.DeviceType.Equals(DeviceTypes.SYS_IR_R_SS1) ||
                                 connection.DeviceType.Equals(DeviceTypes.SYS_IR_R_SS2) ||
                                 connection.DeviceType.Equals(DeviceTypes.SYS_IR_R_SS3))
                        {
                            // DevTriNirOne and DevTriNIRmPx are built around the connection
                            // without calling Connect here, unlike the classes above.
                            return new DevTriNirOne(connection);
                        }
                        else if (connection.DeviceType.Equals(DeviceTypes.SYS_IR_R_M))
                        {
                            return new DevTriNIRmPx(connection);
                        }
                        return null;
                    }
                default:
                    Logger.Instance.LogWarning("Unknown connection " + connection.DeviceType.ToString(), null, nameof(DeviceFactory));
                    return null;
            }
        }

        private void WriteLine(string command, IConnection sdConnection)
        {
            try
            {
                // Commands are sent as ASCII with a single "\n" terminator, which is the same byte
                // ReadLine looks for in the reply.
                byte[] cmd = Encoding.ASCII.GetBytes(command + "\n");
                sdConnection.Write(cmd);
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(e);
            }
        }

        /// <summary>
        /// Connects to first available Ble-Device
        /// </summary>
        /// <param name="factory">Currently the SDCreator.</param>
        /// <param name="enumerator">Instance of BleEnumerator</param>
        /// <returns>Connected Devices</returns>
        public IDevice CheckBle(IConnectionFactory factory, IEnumerator enumerator)
        {
            // A null factory is reported as a missing BLE reference and nothing is scanned.
            if (factory == null)
            {
                Logger.Instance.LogDebug("No Reference to Ble Device given.", null, nameof(CheckBle));
                return null;
            }

            // Addresses are read only while the enumerator reports IsScanning as true; otherwise
            // the call stops before touching any address.
            if (!enumerator.IsScanning())
            {
                Logger.Instance.LogDebug("BLE Enumeration not Complete! Cancel", null, nameof(CheckBle));
                return null;
            }

            string[] addresses = enumerator.GetDeviceAddresses();

            foreach (string address in addresses)
            {
                Logger.Instance.LogDebug("Connecting to BLEDevice: " + address, null, nameof(CheckBle));
                // Each address gets a new connection from the factory, and CheckDevice connects,
                // probes and closes it. The first non-null device ends the loop.
                IConnection sdConnection = factory.GetSDConnection(address);
                sdConnection.DeviceAddress = address;
                IDevice connectedDevice = CheckDevice(sdConnection);
                if (connectedDevice != null) return connectedDevice;
            }

            return null;
        }

        /// <summary>
        /// Connects to first available COM-Port
        /// </summary>
        /// <param name="factory">Currently the SDCreator.</param>
        /// <returns>Connected Devices</returns>
        public IDevice CheckCdc(IConnectionFactory factory)
        {
            string[] addresses = factory.GetSDEnumerator().GetDeviceAddresses();
            // An empty address list only logs and falls through to return null; trying BLE is left
            // to the caller.
            if (addresses.Count() == 0)
            {
                Logger.Instance.LogDebug("No COM-Ports found. Trying BLE.", null, nameof(CheckCdc));
            }
            else
            {
                foreach (string address in addresses)
                {
                    IConnection sdConnection = factory.GetSDConnection(address);

                    Logger.Instance.LogDebug("Connecting to Serialport: " + address, null, nameof(CheckCdc));
                    sdConnection.DeviceAddress = address;
                    // Both 500 ms timeouts are set before CheckDevice connects, so they apply to
                    // the probe traffic on serial ports.
                    sdConnection.ReadTimeout = 500;
                    sdConnection.WriteTimeout = 500;
                    IDevice connectedDevice = CheckDevice(sdConnection);
                    if (connectedDevice != null) return connectedDevice;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if device (given connection) is a sd-device.
        /// Connection is checked and disconnected.
        /// </summary>
        /// <param name="deviceConnection">The Connection that will be checked.</param>
        /// <returns>the device as IDevice. null if not sd-device.</returns>
        public IDevice CheckDevice(IConnection deviceConnection)
        {
            // Connect failures and thrown exceptions both end in null; the exception is logged,
            // not rethrown.
            try
            {
                Logger.Instance.LogDebug($"Connecting to {deviceConnection.DeviceAddress}", null, nameof(CheckDevice));
                var connected = deviceConnection.Connect();
                if (!connected)
                {
                    Logger.Instance.LogDebug($"Connecting to {deviceConnection.DeviceAddress} " +
                                              "failed. No Connection.", null, nameof(CheckDevice));
                    return null;
                }

                Logger.Instance.LogDebug($"Connected to {deviceConnection.DeviceAddress}", null, nameof(CheckDevice));
            }
            catch (Exception ex)
            {
                Logger.Instance.LogDebug($"Connecting to {deviceConnection.DeviceAddress} failed.", null, nameof(CheckDevice));
                Logger.Instance.LogError(ex);
                return null;
            }

            // Order matters: the Specta check comes before the list below, so a Specta type always
            // gets the binary probe.
            if (deviceConnection.DeviceType.IsSpectaDevice)
                return CheckNirOne(deviceConnection);

            // UNDEFINED is included so that a connection of unknown type still gets the text query
            // and can be identified by its reply.
            if (deviceConnection.DeviceType.IsOneOf(DeviceTypes.triNIRSD01, DeviceTypes.triNIRSD02,
                DeviceTypes.UNDEFINED))
                return CheckTriNIRSD0X(deviceConnection);

            if (deviceConnection.DeviceType.CanCreate())
            {
                // A factory that returns null leaves the connection open, so it is closed here
                // before the null is passed on.
                IDevice device = deviceConnection.DeviceType.Factory(deviceConnection);
                if (device == null)
                {
                    deviceConnection.Disconnect();
                }
                return device;
            }

            Logger.Instance.LogDebug("CheckDevice failed: No Device Factory for " + deviceConnection.DeviceAddress + ".", null,
                nameof(CheckDevice));

            // No probe and no factory apply to this type, so the connection is closed and
            // rejected.
            deviceConnection.Disconnect();
            return null;
        }

        private void CheckDevice_DataReceived(object sender, EventArgs e)
        {
            // Releases the Wait in CheckTriNIRSD0X as soon as any data arrives, whatever the data
            // is.
            SDHelper.ManualResetEventWaitingForRead.Set();
        }

        /// <summary>
        /// Checks if Device MAC-Adress is already listed in DeviceConnectionInforms-List
        /// </summary>
        public bool FindDeviceAddress(string devAdress, List<DeviceInfo> deviceConnectionInfos)
        {
            foreach (DeviceInfo deviceInfo in deviceConnectionInfos)
            {
                // Exact ordinal string comparison, so addresses that differ only in letter case
                // are not treated as the same.
                if (deviceInfo.DeviceAddress == devAdress)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses a regex expression to extract the first Three HexadecimalPairs from a string
        /// </summary>
        /// <param name="s">string including SD3A-MAC certificate</param>
        public string ExtractFirstThreeHexpairsFromString(string s)
        {
            // Matches three colon-separated hex pairs; only the first match in the string is used.
            Regex r = new Regex("([0-9A-Fa-f]{2}:){2}[0-9A-Fa-f]{2}");
            // When the string contains a '-', only the text between the first and second dash is
            // searched. For example, "name-00:18:da:11:22:33" is reduced to "00:18:da:11:22:33"
            // and yields "00:18:DA".
            if (s.Contains('-'))
            {
                string[] splitString = s.Split('-');
                s = splitString[1];
            }

            Match m = r.Match(s);
            // A failed match gives an empty string. Uppercasing lets the result be compared with
            // the uppercase entries in SDHelper.ListBleVendorID.
            return m.ToString().ToUpper();
        }

        /// <summary>
        /// Uses a regex expression to check weather the first three HexadecimalPairs are matching with one of ListBleVendorID
        /// </summary>
        /// <param name="s">string including MAC certificate</param>
        public bool CheckIfMacAdressIsValid(string s)
        {
            // Any 36-character string is accepted outright, without a vendor-prefix check.
            if (s.Length == 36)
            {
                return true;
            }

            string hexPairs = ExtractFirstThreeHexpairsFromString(s);
            // Otherwise the extracted prefix must equal one of the listed vendor IDs exactly; an
            // empty extraction never matches.
            return SDHelper.ListBleVendorID.Contains(hexPairs);
        }
    }
}
