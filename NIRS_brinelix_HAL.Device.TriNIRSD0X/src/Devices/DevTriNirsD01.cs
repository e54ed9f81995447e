/*
 * Drives a spectrometer over a BLE or CDC link using line-based ASCII commands. Each command is
 * sent by SendAndReceiveStringAsync, which drains stale input, writes the line and checks that the
 * reply starts with the command's first word. Connect must come before InitializeDeviceAsync,
 * which reads identity, firmware and timing values and then starts a repeating alive timer that
 * polls RSSI and status. Measurements, calibration steps, configuration changes and the alive
 * check hold the single-slot semaphore and pause that timer. Status replies pass through
 * HandleStatusMessage, which updates shared flags and raises events, and binary spectra are
 * length- and CRC-checked before they become a Measurement.
 */
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.HalExtensions;
using NIRS_brinelix_HAL.Base.Localization;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Device.TriNIRSD0X;
using SimpleBase;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// State in this class is shared by three paths: the public command methods, the alive-timer
    /// callback and the connection event handlers. Fields such as _sDConnection, _timerSDAlive and
    /// _semaphore must be set up by Connect and InitializeDeviceAsync before most members work.
    /// </summary>
    public class DevTriNirsD01 : IDevTriNIRSD0X, IDeviceAsync, IFirmwareUpdateAsync
    {
        /// <summary>
        /// Cap for the RSSI and response-time logs. Their writers remove the oldest entries first,
        /// so each list never holds more than 2048 values.
        /// </summary>
        protected const int LoggingListMaxEntries = 2048;
        /// <summary>
        /// Number of most recent RSSI and response-time values written into communication error
        /// logs and into the device-monitoring entry.
        /// </summary>
        protected const int NoOfLatestEntriesToConsider = 25;
        /// <summary>
        /// Milliseconds waited after the update command before the first reconnect attempt. The
        /// same amount is added to the read timeout of the "xfwwrite" command in
        /// GetResponseTimeOutForCommand.
        /// </summary>
        protected const int FirmwareUpdateRebootTimeout = 4000;
        private const int TimeOutMinimum = 1000;

        /// <summary>
        /// Firmware older than this makes IsDeviceSupported raise a FirmwareOutdated GenericError
        /// and return false, which blocks measurements and calibration steps and marks
        /// initialization as unsupported.
        /// </summary>
        protected Version _minimumFirmWareSupportedVersion = new Version(1, 7, 24);
        /// <summary>
        /// FirmwareUpdateSupportedCheck refuses an over-the-air update when the parsed firmware is
        /// older than this version or the bootloader is older than the next one.
        /// </summary>
        protected Version _minimumFirmWareVersionFeatureOtaFWUpdate = new Version(1, 7, 5);
        protected Version _minimumBootLoaderVersionFeatureOtaFWUpdate = new Version(1, 2);
        protected string _deviceId = "";
        protected string _deviceName = "";
        protected string _firmWareVersionString = "";
        protected string _bootLoaderVersionString = "";
        protected string _deviceAddress = "";
        /// <summary>
        /// Overwritten during initialization by parsing the GetMtu reply from its first space on.
        /// int.TryParse sets it to 0 when that text is not a number.
        /// </summary>
        protected int _bleReceiveMtu = 19;
        /// <summary>
        /// Replaced by the connection's MaximumWriteSize after a BLE connect. WriteLineAsync
        /// reserves two bytes of each BLE write for framing, so 240 allows 238 command characters
        /// per packet.
        /// </summary>
        protected int _bleTransmitMtu = 240;
        /// <summary>
        /// -1 until initialization reads it from the device. A failed parse or a thrown exception
        /// sets it to 0. When it is 0, calibration and measurement put the button back into passive
        /// mode. The cooldown error reports it divided by 1000.
        /// </summary>
        protected int _coolDownDelay = -1;
        /// <summary>
        /// Normal alive-timer interval in milliseconds. HandleStatusMessage switches the timer to
        /// _coolDownPollingDelay while the device reports cooldown and back to this value
        /// afterwards.
        /// </summary>
        protected int _timerSDAliveDelay = 10000;
        /// <summary>
        /// Faster alive-timer interval in milliseconds, used only while the last handled status
        /// reported an active cooldown.
        /// </summary>
        private double _coolDownPollingDelay = 250;
        protected DeviceType _spectrometerType = DeviceTypes.triNIRSD01;
        /// <summary>
        /// Rolling logs written under a lock on the list itself. They feed the RSSI property
        /// getter, communication error logs and LogDeviceMonitoringData.
        /// </summary>
        protected List<sbyte> _rssiList = new List<sbyte>(LoggingListMaxEntries);
        protected List<ushort> _responseTimesList = new List<ushort>(LoggingListMaxEntries);

        /// <summary>
        /// Length of one binary spectrum reply. ReadSpectra collects exactly this many bytes, the
        /// last two bytes hold the checksum, and ExtractMeasurement encodes bytes 16 up to length
        /// minus 8. With 968, bytes 0–965 are checksummed and bytes 16–959 are encoded.
        /// </summary>
        protected virtual int BinMessageLength { get; } = 968;
        protected byte[] Header { get; } = new byte[] { 0x02, 0x1c };
        protected long CMDTimeoutMS { get; set; } = 5000;
        public int ReconnectTimeInSeconds { get; set; } = 20;
        /// <summary>
        /// Rolling history of sent and received messages, configured with a 40-entry limit. It is
        /// attached to the logs written for buffer leftovers, response mismatches and reconnects.
        /// </summary>
        protected DeviceComList _messagesList = new DeviceComList
        {
            MaxNumberOfEntries = 40
        };
        protected ManualResetEventSlim _timeOutResetEvent = new ManualResetEventSlim();
        /// <summary>
        /// Starts with a plain DeviceStatus and then receives every status assigned through the
        /// DeviceStatus property, so a new subscriber gets the latest status at once.
        /// </summary>
        public BehaviorSubject<DeviceStatus> DeviceStatusSubject { get; protected set; } = new BehaviorSubject<DeviceStatus>(new DeviceStatus());
        /// <summary>
        /// Raw bytes of a button-press line and of the "BD" reply. ReadSpectra strips leading
        /// button lines from the first spectrum chunk and treats a chunk exactly equal to "BD\n" as
        /// a response mismatch.
        /// </summary>
        private readonly byte[] _byteArrxbp = System.Text.Encoding.ASCII.GetBytes("xbp\n");
        private readonly byte[] _byteArrBD = System.Text.Encoding.ASCII.GetBytes("BD\n");
        /// <summary>
        /// Shared CRC-16 engine. It validates each spectrum in RequestAndReadSpectraAsync and
        /// produces the firmware-image checksum that TransferedFirmwareCheck writes to the logs.
        /// </summary>
        private readonly Crc16Ccitt _crc = new Crc16Ccitt(InitialCrcValue.NonZero1);
        /// <summary>
        /// Single-slot lock held for a whole command exchange by measurement, calibration step,
        /// configuration change, guarded calibration reset and alive check. Waits use _token, so
        /// cancelling the token source makes pending waiters throw instead of blocking.
        /// </summary>
        protected SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// -1 marks an uninitialized device, and the MeasurementDurationInS setter rejects changes
        /// while it is negative. Initialization sets it to DFT length divided by sample frequency,
        /// and GetResponseTimeOutForCommand sizes measurement timeouts from it.
        /// </summary>
        protected float _measurementDurationInS = -1f;
        /// <summary>
        /// Replaced with a filled DeviceInfo after a successful initialization. LogError,
        /// monitoring logs and DeviceDisconnected arguments use whatever instance is current at
        /// that moment.
        /// </summary>
        public DeviceInfo DeviceInfo { get; protected set; } = new DeviceInfo();

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private volatile bool _disposedValue;
        /// <summary>
        /// Set by the first handled port disconnect and by Dispose. Later disconnect events then
        /// return at once instead of disposing the connection twice.
        /// </summary>
        protected bool _closing;
        /// <summary>
        /// Keeps the battery-empty handling in HandleStatusMessage from repeating on every status.
        /// It is cleared once a status reports a battery level above 20.
        /// </summary>
        protected bool _batteryEmptyErrorThrown;
        /// <summary>
        /// Last cooldown state seen. HandleStatusMessage changes the timer interval only when this
        /// differs from the newly reported state.
        /// </summary>
        protected bool _coolDownActive;

        protected long CalibrationTimestamp { get; set; }
        /// <summary>
        /// Required by InitializeMeasurementAsyncPrivate. It is set from the status after
        /// calibration data has been gathered, and cleared whenever any handled status reports
        /// failed calibration or needed skimming.
        /// </summary>
        protected bool _sDCalibrated;
        protected Version _firmwareVersion;
        protected Version _bootLoaderVersion;
        /// <summary>
        /// Last reported TEC precision code. It starts at 0, so a first status with precision 0
        /// raises no precision event.
        /// </summary>
        protected uint _tecPrecisionTemp;
        /// <summary>
        /// CRC of the previous spectrum. A new spectrum whose CRC equals it is rejected with the
        /// same checksum error as a mismatching CRC.
        /// </summary>
        private ushort _lastChecksum;
        private int _dftLength;
        private int _sampleFrequency;

        /// <summary>
        /// Read at the end of the open-port calibration step and reused when the WaitData step
        /// assembles the calibration set. It keeps its value until the next open-port step.
        /// </summary>
        protected Measurement _darkResistanceMeasurement;
        protected System.Timers.Timer _timerSDAlive;
        private Base.IConnection _sDConnection;
        protected CalibrationData _calibrationData;
        private CalibrationCollection _calibrationCollection;
        /// <summary>
        /// Tracked so that IsPerformingAction can refuse overlapping actions and the alive timer
        /// can skip ticks while one is running.
        /// </summary>
        protected Task<Measurement> _measurementTask;
        protected Task<CalibrationStepResponse> _calibrationStepTask;
        protected Task _aliveCheckTask;
        /// <summary>
        /// Recreated by each InitializeDeviceAsync call. It is cancelled on a handled port
        /// disconnect and in Dispose, which aborts semaphore waits that use _token.
        /// </summary>
        protected CancellationTokenSource _cancellationTokenSource;
        protected CancellationToken _token;

        protected DeviceStatusTriNirsd _deviceStatus;

        #region events
        /// <summary>
        /// Raised from HandleStatusMessage every time a handled status reports failed calibration
        /// or needed skimming, so it can fire on repeated alive-timer polls.
        /// </summary>
        public event EventHandler CalibrationRequested;

        /// <summary>
        /// Raised when a port loss is handled, when Reconnect gives up or times out, and after the
        /// post-update reconnect, whether or not it succeeded.
        /// </summary>
        public event EventHandler<DeviceInfoEventArgs> DeviceDisconnected;

        public event EventHandler<GenericErrorEventArgs> GenericError;

        /// <summary>
        /// Raised for each button-press line found in command replies or in unsolicited data, so
        /// one physical press may be seen on either path.
        /// </summary>
        public event EventHandler<ButtonEventArgs> ButtonPressed;

        /// <summary>
        /// Carries the total package count and the number sent so far. CopyNewFirmwareToDevice
        /// raises it once before the first package and once after each one.
        /// </summary>
        public event EventHandler<FirmWareUpdateProgessEventArgs> FirmWareUpdateProgress;
        #endregion

        /// <summary>
        /// Holds the four measurements of one calibration until CompleteCalibrationData turns them
        /// into CalibrationData and clears the field. ToList returns them in the order dark,
        /// reference 1, reference 2, dark resistance.
        /// </summary>
        private class CalibrationCollection
        {
            public CalibrationMeasurement Dark { get; set; }
            public CalibrationMeasurement Reference1 { get; set; }
            public CalibrationMeasurement Reference2 { get; set; }
            public CalibrationMeasurement DarkResistance { get; set; }

            public List<CalibrationMeasurement> ToList()
            {
                var list = new List<CalibrationMeasurement>();
                list.Add(Dark);
                list.Add(Reference1);
                list.Add(Reference2);
                list.Add(DarkResistance);
                return list;
            }
        }

        /// <summary>
        /// Values of the TEC precision code in the status word. HandleStatusMessage treats 0 as
        /// target reached, 1 and 2 as lowered precision, and 3 as overheating.
        /// </summary>
        protected enum TecPrecision : uint
        {
            High = 0,
            Medium = 1,
            Low = 2,
            Overheated = 3,
        }


        #region properties
        /// <summary>
        /// Settable only here or in derived classes. When true, read errors in ReadLineAsync
        /// trigger Reconnect, and port-disconnect events are ignored instead of closing the device.
        /// </summary>
        public bool AutoReconnect { get; protected set; }
        /// <summary>
        /// The getter returns null until the first status has been handled. The setter accepts only
        /// a DeviceStatusTriNirsd and pushes it to DeviceStatusSubject, and it throws for any other
        /// status type.
        /// </summary>
        public DeviceStatus DeviceStatus
        {
            get => _deviceStatus;
            protected set
            {
                if (value is DeviceStatusTriNirsd deviceStatusTriNirsd)
                {
                    _deviceStatus = deviceStatusTriNirsd;
                    DeviceStatusSubject.OnNext(_deviceStatus);
                }
                else
                {
                    throw new ArgumentException("Received DeviceStatus is no DeviceStatusTriNirsd");
                }
            }
        }
        /// <summary>
        /// Reads the last handled status, so a status must have been handled before this property
        /// can be read.
        /// </summary>
        public bool DeviceIsReady => _deviceStatus.DeviceReady;
        /// <summary>
        /// A value within a relative 0.00001 of the current one is ignored. Any other value must
        /// lie between 0.0625 and 8 seconds. Each accepted change blocks while it writes the new
        /// DFT length, resets calibration and polls status, then stores the duration the device
        /// actually reports back.
        /// </summary>
        public float MeasurementDurationInS
        {
            get => _measurementDurationInS;
            set
            {
                if (_measurementDurationInS < 0)
                {
                    throw new Exception("Device is uninitilized. Please initialize Device before setting the Measurementduration.");
                }

                if (!NearlyEqual(_measurementDurationInS, value, 0.00001f))
                {
                    if (value < 0.0625f)
                    {
                        throw new Exception("Measurement Time is to low");
                    }

                    if (value > 8f)
                    {
                        throw new Exception("Measurement Time is to high");
                    }

                    // The new DFT length is duration times sample frequency, truncated to int
                    // inside SetDeviceConfiguration. For example, 0.5 s at 2000 Hz sends 1000. The
                    // get command's reply, after its first space, is the length the device
                    // accepted.
                    string response = SetDeviceConfiguration(DeviceCommandsHelper.SetDftLength, value * _sampleFrequency, DeviceCommandsHelper.GetDftLength).GetAwaiter().GetResult();

                    // A new DFT length changes spectra, so both stored calibration parts are reset
                    // under the semaphore. Because the reset command does not touch _sDCalibrated,
                    // the flag changes only when the following status is handled.
                    ResetCalibrationWithSemaphore().GetAwaiter().GetResult();

                    SDAliveCheckAsyncPrivate().GetAwaiter().GetResult();

                    // If the reply does not parse, responseValue is 0, and the stored duration
                    // becomes 0 divided by the sample frequency.
                    float.TryParse(response, NumberStyles.Float, CultureInfo.InvariantCulture, out float responseValue);

                    _measurementDurationInS = responseValue / _sampleFrequency;
                }
            }
        }


        /// <summary>
        /// Get or set ReceivedSignalStrengthIndicator.
        /// OnSet stores the value in the RSSI log list.
        /// </summary>
        public float ReceivedSignalStrengthIndicator
        {
            get
            {
                // Returns the newest logged value, or 0 when nothing has been logged yet.
                return _rssiList.LastOrDefault();
            }
            set
            {
                lock (_rssiList)
                {
                    while (_rssiList.Count >= LoggingListMaxEntries)
                    {
                        _rssiList.RemoveAt(0);
                    }
                    // The value is stored as an sbyte, so its fractional part is dropped and the
                    // getter returns whole numbers.
                    _rssiList.Add((sbyte)value);
                }
            }
        }


        /// <summary>
        /// Selects the shorter calibration process in GetCalibrationProcess. Only this class and
        /// derived classes can change it.
        /// </summary>
        protected bool FastCalibration { get; set; } = false;
        protected bool IsPerformingAction
        {
            get
            {
                // True while a measurement or calibration-step task has been started and has not
                // finished. Completed, faulted and cancelled tasks all count as idle.
                return IsPerformingTask(_measurementTask) || IsPerformingTask(_calibrationStepTask);
            }
        }

        /// <summary>
        /// Base read timeout in milliseconds, onto which GetResponseTimeOutForCommand adds
        /// per-command overhead: 2500 for BLE and 500 for any other link type.
        /// </summary>
        public int CommunicationTypeDelay
        {
            get
            {
                if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
                {
                    return 2500;
                }
                return 500;
            }
        }

        #endregion


        #region Public Functions

        /// <summary>
        /// Stores the connection, creates a stopped alive timer and subscribes to connection events
        /// before opening, so data arriving during the open is handled. Any exception counts as
        /// failure. On failure the handlers are removed and the reference is cleared, so later
        /// calls see no connection. The timer is started later by InitializeDeviceAsync.
        /// </summary>
        public bool Connect(Base.IConnection connection)
        {
            bool success;
            try
            {
                _sDConnection = connection;

                //Until initialization address is not known, therefore also note in DeviceInfo
                _deviceAddress = _sDConnection.DeviceAddress;

                SetTimerSDAliveCheck();
                SubscribeConnectionEvents(_sDConnection);

                success = _sDConnection.Connect();

                // After connection max connection size is known
                if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
                {
                    // The BLE write size is only known after the link is open; WriteLineAsync uses
                    // it to split long commands.
                    _bleTransmitMtu = _sDConnection.MaximumWriteSize;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            if (!success)
            {
                UnsubscribeConnectionEvents(_sDConnection);
                _sDConnection = null;
            }
            return success;
        }

        /// <summary>
        /// Must receive the same connection the handlers were added to. Both Disconnect and the
        /// failure path of Connect rely on this to stop callbacks.
        /// </summary>
        private void UnsubscribeConnectionEvents(Base.IConnection sDConnection)
        {
            sDConnection.DataReceived -= SDConnection_DataReceived;
            sDConnection.PortDisconnected -= SDConnection_PortDisconnected;
            sDConnection.CommunicationError -= SDConnection_CommunicationError;
        }

        private void SubscribeConnectionEvents(Base.IConnection sDConnection)
        {
            sDConnection.DataReceived += SDConnection_DataReceived;
            sDConnection.PortDisconnected += SDConnection_PortDisconnected;
            sDConnection.CommunicationError += SDConnection_CommunicationError;
        }

        /// <summary>
        /// Any communication error reported by the connection leads to a full close and reopen of
        /// the same link.
        /// </summary>
        private void SDConnection_CommunicationError(object sender, EventArgs e)
        {
            ResetConnection();
        }

        /// <summary>
        /// Stops the alive timer so that it cannot send during the reopen, closes and reopens the
        /// same connection with a 1 s pause, then restarts the timer. It is used for connection
        /// errors and by each Reconnect attempt.
        /// </summary>
        private void ResetConnection()
        {
            _timerSDAlive.Stop();
            _sDConnection.Disconnect();
            Thread.Sleep(1000); // A serial port needs a couple 100ms to reconnect!
            _sDConnection.Connect();
            _timerSDAlive.Start();
        }

        /// <summary>
        /// Blocking wrapper that runs InitializeDeviceAsync on the thread pool and returns its
        /// Success flag. Timeouts and HalExceptions are reported through GenericError, other
        /// exceptions are only logged, and every failure path returns false.
        /// </summary>
        public bool InitializeDevice()
        {
            try
            {
                var response = Task.Run(async () =>
                {
                    return await InitializeDeviceAsync();
                }).GetAwaiter();

                return response.GetResult().Success;
            }
            catch (TimeoutException)
            {
                GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL0010_Timeout, new ErrorHandlingInstruction(ErrorHandlingInstructions.CloseConnection))));
                return false;
            }
            catch (HalException e)
            {
                GenericError?.Invoke(this, new GenericErrorEventArgs(e.HalError));
                return false;
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(e);
                return false;
            }
        }

        /// <summary>
        /// Runs the start-up exchange in a fixed order and must follow a successful Connect. It
        /// returns (true, false) on success, (false, true) when the firmware is below the supported
        /// minimum, and (false, false) when the firmware string, device id or status is missing.
        /// </summary>
        public async Task<DeviceInitializationResponse> InitializeDeviceAsync()
        {
            // A fresh token source for each initialization. Semaphore waits use its token until a
            // handled disconnect or Dispose cancels it.
            _cancellationTokenSource = new CancellationTokenSource();
            _token = _cancellationTokenSource.Token;

            // The device clock is set to the current UTC time in Unix seconds, which is also
            // logged.
            int uTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Logger.Instance.LogDebug($"Setting time to {uTime}", null, nameof(InitializeDeviceAsync));
            List<string> eventList = new List<string> { "xbp" };

            List<byte[]> eventListAsByte = new List<byte[]>();
            // Frames each unsolicited event line the same way outgoing commands are framed on this
            // link. For "xbp", BLE gives 0x01 'x' 'b' 'p' 0x0A (5 bytes) and CDC gives 'x' 'b' 'p'
            // 0x0A (4 bytes).
            foreach (string s in eventList)
            {
                byte[] bytes;
                int j;
                // FilterTypeAsci needs to have the leading byte 01 for BLE. It needs the ending 0x0A for CDC.
                if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
                {
                    bytes = new byte[s.Length + 2];
                    bytes[0] = 0x01;
                    j = 1;
                }
                else
                {
                    bytes = new byte[s.Length + 1];
                    j = 0;
                }
                bytes[bytes.Length - 1] = 0x0A;
                System.Text.Encoding.ASCII.GetBytes(s).CopyTo(bytes, j);
                eventListAsByte.Add(bytes);

            }
            _sDConnection.FilterEventList = eventListAsByte;


            try
            {
                // Any exception from this first command is ignored. Every later command in this
                // method propagates its exception to the caller.
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonDisable);
            }
            catch (Exception) { }

            // Over CDC the BLE radio is switched on for the duration of initialization and
            // switched off again near the end. Dispose switches it on again.
            if (_sDConnection.GetConnectionType() == ConnectionType.CDC)
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetBleEnable);
            }

            await SendAndReceiveStringAsync(DeviceCommandsHelper.SetTime, uTime);

            string response;
            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetDeviceName);
            _deviceName = response;

            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetDeviceType);
            // Maps the type reply through DeviceTypes.CheckIfSupported; this value is later placed
            // in DeviceInfo.
            _spectrometerType = GetDeviceTypeFromGtypeResponse(response);

            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetDeviceId);
            _deviceId = response;

            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetFirmwareVersion);
            _firmWareVersionString = response;
            // The raw firmware string is kept for display and logs. The parsed Version, with any
            // suffix after the first hyphen removed, is what the version checks compare.
            _firmwareVersion = ExtractFWVersion(_firmWareVersionString);

            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetBootloaderVersion);
            _bootLoaderVersionString = response;
            // The bootloader reply must parse as a Version; otherwise the constructor throws and
            // initialization ends with that exception.
            _bootLoaderVersion = new Version(_bootLoaderVersionString);

            // Lock and unlock FRAM.
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteUnlock);
            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetDftLength);
            // int.Parse throws on a non-numeric reply, which ends initialization while FRAM is
            // still unlocked.
            _dftLength = int.Parse(response);
            response = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetSampleFrequency);
            _sampleFrequency = int.Parse(response);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteLock);

            // Duration in seconds equals DFT length over sample frequency. For example, 1000 /
            // 2000 gives 0.5 s, which then drives measurement timeouts and the duration setter.
            _measurementDurationInS = ((float)_dftLength / (float)_sampleFrequency);

            // Records a first RSSI value and response time when the link is BLE; on other links
            // nothing happens.
            await UpdateReceivedSignalStrengthIndicator();

            await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);

            await SendAndReceiveStringAsync(DeviceCommandsHelper.SetAcknowledgementEnable);
            string mtuResponse = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetMtu);
            // Parsing starts at the first space of the raw reply, and int.TryParse accepts the
            // leading space. A non-numeric remainder leaves _bleReceiveMtu at 0.
            int.TryParse(mtuResponse.Substring(mtuResponse.IndexOf(" ")), out _bleReceiveMtu);

            // Resets the device's open-port and reference calibration without taking the
            // semaphore, since the alive timer has not been started yet.
            await ResetCalibration();

            if (_sDConnection.GetConnectionType() == ConnectionType.CDC)
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetBleDisable);
            }

            try
            {
                // TryParse writes 0 on a failed parse. An exception also sets 0, and it is logged
                // only when IsDeviceSupported returns true, because that check raises its own
                // GenericError when it returns false.
                int.TryParse(await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetCooldownDelay), out _coolDownDelay);
            }
            catch (Exception e)
            {
                _coolDownDelay = 0;
                if (IsDeviceSupported())
                {
                    LogError(e, new Dictionary<string, string>()
                    {
                        { "CallingMethod", nameof(InitializeDeviceAsync) },
                        { "_deviceName", _deviceName},
                        { "_spectrometerType", _spectrometerType.ToString()},
                        { "_deviceId", _deviceId},
                        { "_firmWareVersionString", _firmWareVersionString},
                        { "_bootLoaderVersionString", _bootLoaderVersionString}
                    });
                }
            }

            try
            {
                // Battery-empty and TEC errors abort initialization. Other HalException types,
                // such as a cooldown, are ignored so that initialization can still finish with a
                // handled status.
                await CheckDeviceStatus(nameof(InitializeDeviceAsync));
            }
            catch (BatteryEmptyErrorException)
            {
                throw;
            }
            catch (SensorTemperatureErrorTECException)
            {
                throw;
            }
            catch (HalException)
            {
                //Ignore other faults
            }

            // CheckInitialization needs the DeviceStatus set by the status check above, plus a
            // non-empty firmware string and device id.
            if (CheckInitialization())
            {
                Logger.Instance.LogDebug("Supported device found! deviceID: " + _deviceId + ", Firmware: " + _firmWareVersionString, null, nameof(InitializeDeviceAsync));

                // Only now is DeviceInfo filled, so logs written earlier in this method carry the
                // default DeviceInfo.
                DeviceInfo = new DeviceInfo()
                {
                    ConnectionType = GetConnectionType(),
                    FirmwareVersion = GetFirmwareVersion(),
                    DeviceType = GetDeviceType(),
                    DeviceName = GetDeviceName(),
                    DeviceId = GetDeviceId(),
                    DeviceAddress = GetDeviceAddress(),
                    HasReceivedSignalStrengthIndicator = GetConnectionType().HasSignalStrength(),
                    HasBattery = true,
                };

                if (!IsDeviceSupported())
                {
                    Logger.Instance.LogWarning("FW of Device not supported anymore! deviceID: " + _deviceId + ", Firmware: " + _firmWareVersionString, null, nameof(InitializeDeviceAsync));
                    return new DeviceInitializationResponse(false, true);
                }

                // The alive timer starts only for supported devices that passed the checks. In
                // every other return path it stays stopped.
                _timerSDAlive.Start();

                return new DeviceInitializationResponse(true, false);
            }
            else
            {
                Logger.Instance.LogWarning("Supported device found, but initialisation failed. deviceID: " + _deviceId + ", Firmware: " + _firmWareVersionString, null, nameof(InitializeDeviceAsync));
                return new DeviceInitializationResponse(false, false);
            }
        }

        /// <summary>
        /// On BLE only, asks the device for its RSSI and times the round trip. On a successful
        /// parse it logs both the elapsed milliseconds and the RSSI; an unparsable reply is only
        /// logged as a warning. On other links it does nothing.
        /// </summary>
        private async Task UpdateReceivedSignalStrengthIndicator()
        {
            if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                string getRssiResponse = await GetActualRssiValue();

                bool parseSuccess = float.TryParse(getRssiResponse, NumberStyles.Number, CultureInfo.InvariantCulture, out float rssi);
                stopwatch.Stop();

                if (parseSuccess)
                {
                    lock (_responseTimesList)
                    {
                        while (_responseTimesList.Count >= LoggingListMaxEntries)
                        {
                            _responseTimesList.RemoveAt(0);
                        }
                        // Elapsed milliseconds are stored as ushort, so each entry is a whole
                        // number of milliseconds.
                        _responseTimesList.Add((ushort)stopwatch.ElapsedMilliseconds);
                    }
                    ReceivedSignalStrengthIndicator = rssi;
                }
                else
                {
                    Logger.Instance.LogWarning("Parsing failed", new Dictionary<string, string>()
                    {
                        {"Caller", nameof(UpdateReceivedSignalStrengthIndicator) },
                        {nameof(getRssiResponse), getRssiResponse }
                    }, nameof(UpdateReceivedSignalStrengthIndicator));
                }
            }
        }

        /// <summary>
        /// Drops the first five characters of the reply and trims the rest. For example, a reply
        /// "abcd -62" gives "-62", which the caller parses.
        /// </summary>
        private async Task<string> GetActualRssiValue()
        {
            return (await SendAndReceiveStringAsync(DeviceCommandsHelper.GetRssi)).Substring(5).Trim();
        }

        /// <summary>
        /// Parses the numeric part of a firmware string. For example, "1.7.24-rc2" gives 1.7.24 and
        /// "1.7.24" parses directly. A hyphen at index 0 is not cut, so the Version constructor
        /// receives the whole string.
        /// </summary>
        private Version ExtractFWVersion(string firmWareVersionString)
        {
            var idx = firmWareVersionString.IndexOf('-');
            if (idx > 0)
            {
                return new Version(firmWareVersionString.Substring(0, idx));
            }
            else
            {
                return new Version(firmWareVersionString);
            }
        }

        /// <summary>
        /// Resets open-port and then reference calibration on the device without taking the
        /// semaphore. Callers outside initialization use ResetCalibrationWithSemaphore.
        /// </summary>
        private async Task ResetCalibration()
        {
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteCalibrationResetOpenPort);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteCalibrationResetReferenceMeasurement);
        }

        /// <summary>
        /// Pauses the alive timer and waits for the semaphore before resetting calibration. The
        /// timer restarts only when the reset succeeds; on failure the semaphore is still released
        /// but the timer stays stopped.
        /// </summary>
        private async Task ResetCalibrationWithSemaphore()
        {
            _timerSDAlive.Stop();
            await WaitForSemaphore();

            try
            {
                await ResetCalibration();

                _timerSDAlive.Start();
            }
            finally
            {
                _semaphore.Release();
            }
        }


        /// <summary>
        /// Returns the text after the first space of a checked reply. For example, "cmd Dev1" gives
        /// "Dev1", and a reply without a space is returned whole.
        /// </summary>
        protected async Task<string> SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.Command command)
        {
            string response = await SendAndReceiveStringAsync(command);
            if (response.IndexOf(" ") >= 0)
            {
                return response.Substring(response.IndexOf(" ") + 1);
            }
            return response;
        }

        /// <summary>
        /// Fast calibration skips the background step and only takes a reference followed by
        /// WaitData. The extended process takes background, reference and WaitData in that order.
        /// In both processes only the final WaitData step is created with true.
        /// </summary>
        public virtual CalibrationProcess GetCalibrationProcess()
        {
            List<CalibrationStep> calibrationStepList;
            if (FastCalibration)
            {
                calibrationStepList = new List<CalibrationStep> {
                                                                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default, false,"0"),
                                                                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData, true,"0"),
                };
                return new CalibrationProcess("FastCalibrationTriNIRSD01", calibrationStepList);
            }
            else
            {
                calibrationStepList = new List<CalibrationStep> {
                                                                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default, false, "0"),
                                                                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default, false, "0"),
                                                                    new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData, true, "0"),
                                                                };
                return new CalibrationProcess("ExtendedCalibrationTriNIRSD01", calibrationStepList);
            }
        }

        /// <summary>
        /// Blocking wrappers. The int overload casts without checking the range; undefined values
        /// are rejected later in ProceedCalibrationStepAsyncPrivate.
        /// </summary>
        public void ProceedCalibrationStep(int calibrationStep)
        {
            ProceedCalibrationStep((CalibrationStep.CalibrationInstructionIds)calibrationStep);
        }
        public void ProceedCalibrationStep(CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            var task = Task.Run(async () =>
            {
                return await ProceedCalibrationStepAsync(calibrationStep).ConfigureAwait(false);
            });
            task.GetAwaiter().GetResult();
        }

        public Task<CalibrationStepResponse> ProceedCalibrationStepAsync(int calibrationStep)
        {
            return ProceedCalibrationStepAsync((CalibrationStep.CalibrationInstructionIds)calibrationStep);
        }

        /// <summary>
        /// Refuses to start a step while a measurement or another step is running. WaitData is the
        /// exception, so it can follow directly after the previous step.
        /// </summary>
        public virtual async Task<CalibrationStepResponse> ProceedCalibrationStepAsync(CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            if (IsPerformingAction && (calibrationStep != CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData))
            {
                throw new Exception("Device is still performing an action...");
            }
            // The task is stored before it is awaited, so IsPerformingAction and the alive timer
            // see the step as running.
            _calibrationStepTask = ProceedCalibrationStepAsyncPrivate(calibrationStep);
            return await _calibrationStepTask;
        }
        /// <summary>
        /// Validates the step and checks firmware support. Then, holding the semaphore with the
        /// timer stopped, it runs the step. Communication errors come back as a failed response
        /// carrying their error. Response mismatches are rethrown, as a SkimmingFailedException
        /// when a fresh status shows that skimming failed. Other errors are logged and rethrown.
        /// Every path releases the semaphore, but the timer restarts only on success.
        /// </summary>
        public virtual async Task<CalibrationStepResponse> ProceedCalibrationStepAsyncPrivate(CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            if (!Enum.IsDefined(typeof(CalibrationStep.CalibrationInstructionIds), calibrationStep))
            {
                throw new ArgumentException($"calibrationstep '{calibrationStep}' is not a defined member of CalibrationInstructionIds");
            }

            // A disposed device or a missing connection throws here, before the semaphore is
            // taken.
            ThrowIfDisposedOrTaskCancelationSource();

            if (!IsDeviceSupported())
            {
                Logger.Instance.LogWarning("FW of Device not supported anymore! ProceedCalibrationStep canceled.", null, nameof(ProceedCalibrationStepAsyncPrivate));
                return new CalibrationStepResponse(false, false, null, new HalError(HalError.HalErrorCode.HAL3321_FirmwareOutdated, new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart)));
            }

            (CalibrationData calibrationData, HalError) calibrationDataTuple = (null, null);
            await WaitForSemaphore();

            _timerSDAlive.Stop();
            try
            {
                // WaitData only reads back results, so it skips disabling the button and the
                // blocking status check that the measuring steps need.
                if (calibrationStep != CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData)
                {
                    await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonDisable);

                    await CheckDeviceStatus(nameof(ProceedCalibrationStepAsyncPrivate));
                }

                calibrationDataTuple = await CallCalibrationStepAsync(calibrationStep);
            }
            catch (CommunicationException ce)
            {
                LogError(ce, new Dictionary<string, string>()
                {
                    {"Exception", nameof(CommunicationException)},
                    {"CalibrationStep", calibrationStep.ToString()}
                });
                //logging but not throwing: the step is answered as failed, with the exception's error
                _semaphore.Release();
                return new CalibrationStepResponse(false, false, null, ce.HalError);
            }
            catch (ResponseMismatchException rme)
            {
                bool skimmingFailed;
                try
                {
                    // A status query decides whether the mismatch came from failed skimming. If
                    // that query itself throws, its exception replaces the mismatch, after the
                    // semaphore has been released.
                    skimmingFailed = await CheckForSkimmingErrorInStatus();
                }
                catch (Exception)
                {
                    _semaphore.Release();
                    throw;
                }
                if (skimmingFailed)
                {
                    var ex = new SkimmingFailedException("SkimmingFailed");
                    LogError(ex, new Dictionary<string, string>()
                    {
                        {"Caller", nameof(ProceedCalibrationStepAsyncPrivate)},
                        {"CalibrationStep", calibrationStep.ToString()}
                    });
                    _semaphore.Release();
                    throw ex;
                }
                else
                {
                    LogResponseMismatchException(rme, new Dictionary<string, string>()
                    { {"Caller", nameof(ProceedCalibrationStepAsyncPrivate) },
                        {"CalibrationStep", calibrationStep.ToString() } });
                    _semaphore.Release();
                    throw;
                }
            }
            catch (TimeoutException te)
            {
                LogError(te, new Dictionary<string, string>()
                {
                     {"Exception", nameof(TimeoutException)},
                     {"CalibrationStep", calibrationStep.ToString()}
                });
                _semaphore.Release();
                throw;
            }
            catch (Exception e)
            {
                LogError(e, new Dictionary<string, string>()
                {
                     {"Exception", e.GetType().ToString() },
                     {"Exceptionmessage", e.Message},
                     {"CalibrationStep", calibrationStep.ToString()}
                });
                _semaphore.Release();
                throw;
            }


            // Reached only after CallCalibrationStepAsync returned normally. Every catch above
            // releases the semaphore itself and leaves the timer stopped.
            _semaphore.Release();
            _timerSDAlive.Start();

            // CallCalibrationStepAsync fills CalibrationData only for the WaitData step. Every
            // other successful step returns (true, false, null, null).
            if (calibrationDataTuple.calibrationData != null)
            {
                return new CalibrationStepResponse(true, true, calibrationDataTuple.calibrationData, calibrationDataTuple.Item2);
            }
            else
            {
                return new CalibrationStepResponse(true, false, null, null);
            }
        }

        /// <summary>
        /// Dispatches the step. Background steps run the open-port sequence, reference steps start
        /// the reference measurement, transmission steps throw CalibrationException, and WaitData
        /// collects the results. Communication and mismatch errors are wrapped in
        /// CalibrationException together with the step. Any other defined step does nothing here.
        /// </summary>
        protected virtual async Task<(CalibrationData, HalError)> CallCalibrationStepAsync(CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            (CalibrationData, HalError) calibrationDataTuple = (null, null);
            try
            {
                switch (calibrationStep)
                {
                    case CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default:
                    case CalibrationStep.CalibrationInstructionIds.I1001_Reflection_Background_Piano:
                        await PerformOpenPortMeasurementAsync();
                        break;
                    case CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default:
                    case CalibrationStep.CalibrationInstructionIds.I1101_Reflectance_Reference_Piano:
                        await PerformReferenceMeasurementAsync();
                        break;
                    case CalibrationStep.CalibrationInstructionIds.I2000_Transmission_Background_Default:
                    case CalibrationStep.CalibrationInstructionIds.I2100_Transmission_Reference_Default:
                        Logger.Instance.LogWarning("CalibrationInstructionIds.I2010 was sent to a DevTriNirsd01-Class Object");
                        throw new CalibrationException(calibrationStep, "WrongCalibrationStep");
                    case CalibrationStep.CalibrationInstructionIds.I3000_Generic_WaitData:
                        calibrationDataTuple = await GatherCalibrationMeasurementsAsync();
                        break;
                }
            }
            catch (CommunicationException e)
            {
                throw new CalibrationException(e, calibrationStep, "CalibrationCommunicationException");
            }
            catch (ResponseMismatchException rme)
            {
                throw new CalibrationException(rme, calibrationStep, "CalibrationResponseMismatch");
            }

            // A status query follows every step, so HandleStatusMessage can update calibration
            // flags, raise CalibrationRequested and publish the status.
            var deviceStatusMessage = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);
            await HandleStatusMessage(deviceStatusMessage);

            // With a zero cooldown delay, the button mode disabled at the start of the step is
            // restored here.
            if (_coolDownDelay == 0)
            {
                // Return to PASSIVE mode to keep consistent
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
            }
            return calibrationDataTuple;
        }


        /// <summary>
        /// Lets derived classes raise GenericError, because a C# event can only be invoked inside
        /// the class that declares it.
        /// </summary>
        protected void CallGenericError(object caller, GenericErrorEventArgs genericErrorEventArgs)
        {
            GenericError?.Invoke(caller, genericErrorEventArgs);
        }


        /// <summary>
        /// Sets the pre-calibration type to manual, sends the skimming command four times in a row,
        /// records the dark calibration, and then reads the dark-resistance spectrum while FRAM is
        /// unlocked. That spectrum is kept for GatherCalibrationMeasurementsAsync.
        /// </summary>
        protected virtual async Task PerformOpenPortMeasurementAsync()
        {
            //Set precalibration to manual, will result in manual
            await SendAndReceiveStringAsync(DeviceCommandsHelper.SetCalibrationOpenPortMeasurementTypeManual);

            //Start skimming to have correct temperature compensation
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartSkimming);

            //Measure manual dark
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartCalibrationDark);

            //Read FRAM dark
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteUnlock);
            // Goes through the same CRC and duplicate-checksum checks as a normal measurement, so
            // a failure here throws before FRAM is locked again.
            _darkResistanceMeasurement = await RequestAndReadSpectraAsync(CalibrationMeasurementType.DarkResistance);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteLock);
        }

        protected virtual async Task PerformReferenceMeasurementAsync()
        {
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteStartCalibrationReference);
        }

        /// <summary>
        /// Reads the open-port spectrum and the two reference spectra from the device in that
        /// order, then pairs them with the stored dark-resistance spectrum. A timeout becomes a
        /// CommunicationException with the timeout code. A final status query feeds
        /// CompleteCalibrationData, which decides success and the error to report.
        /// </summary>
        protected async Task<(CalibrationData, HalError)> GatherCalibrationMeasurementsAsync()
        {
            string deviceStatus;

            try
            {
                var calibrationCollection = new CalibrationCollection();
                calibrationCollection.Dark = new CalibrationMeasurement(CalibrationMeasurementType.OpenPortMeasurement, await RequestAndReadSpectraAsync(CalibrationMeasurementType.OpenPortMeasurement));
                calibrationCollection.Reference1 = new CalibrationMeasurement(CalibrationMeasurementType.ReferencTargetMeasurement1, await RequestAndReadSpectraAsync(CalibrationMeasurementType.ReferencTargetMeasurement1));
                calibrationCollection.Reference2 = new CalibrationMeasurement(CalibrationMeasurementType.ReferencTargetMeasurement2, await RequestAndReadSpectraAsync(CalibrationMeasurementType.ReferencTargetMeasurement2));
                // Without a background step in the same session, as in fast calibration, this
                // holds whatever an earlier open-port step stored, or null.
                calibrationCollection.DarkResistance = new CalibrationMeasurement(CalibrationMeasurementType.DarkResistance, _darkResistanceMeasurement);
                _calibrationCollection = calibrationCollection;
            }
            catch (TimeoutException e)
            {
                throw new CommunicationException(nameof(TimeoutException), HalError.HalErrorCode.HAL0010_Timeout, e);
            }

            deviceStatus = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);

            DeviceStatusTriNirsd trinirsdStatus = await HandleStatusMessage(deviceStatus);
            return CompleteCalibrationData(trinirsdStatus);
        }


        /// <summary>
        /// Sends the command for the requested spectrum type, using a read timeout sized for that
        /// command, and collects the binary reply through ReadSpectra. All bytes except the last
        /// two are CRC-checked against those two bytes; a mismatch, or a CRC equal to the previous
        /// spectrum's, throws a checksum HalException.
        /// </summary>
        protected virtual async Task<Measurement> RequestAndReadSpectraAsync(CalibrationMeasurementType calibrationMeasurementType = CalibrationMeasurementType.Measurement)
        {
            string commandString = GetMeasurementTypeCommandString(calibrationMeasurementType);
            // Binary replies may begin with an echo of the command's first word plus a newline,
            // which ReadSpectra removes before buffering.
            string awaitedResponse = GetAwaitedCommandResponse(commandString);

            // The timeout is set before writing, so the first chunk already gets the longer
            // measurement allowance.
            _sDConnection.ReadTimeout = GetResponseTimeOutForCommand(commandString);

            await WriteLineAsync(commandString);

            List<byte> spectra;

            byte[] compareByteArray = new byte[awaitedResponse.Length];
            System.Text.Encoding.ASCII.GetBytes(awaitedResponse).CopyTo(compareByteArray, 0);

            try
            {
                spectra = await ReadSpectra(compareByteArray, commandString);
            }
            catch (ResponseMismatchException rme)
            {
                // A "BD\n" chunk counts as skimming failure only when a fresh status confirms it.
                // Otherwise the original mismatch is rethrown.
                var skimmingDetected = (rme.Response == System.Text.Encoding.ASCII.GetString(_byteArrBD));
                if (skimmingDetected)
                {
                    skimmingDetected = await CheckForSkimmingErrorInStatus();
                }
                if (skimmingDetected)
                {
                    throw new SkimmingFailedException("SkimmingFailed");
                }
                else
                {
                    throw;
                }
            }

            //CreateMeasurement
            byte[] messageMeasurementData = new byte[BinMessageLength - 2];
            byte[] spectraArray = spectra.ToArray();
            Array.Copy(spectraArray, 0, messageMeasurementData, 0, BinMessageLength - 2);
            var measurementChecksum = _crc.ComputeChecksum(messageMeasurementData);

            // The expected checksum is read from the last two bytes with BitConverter, so it uses
            // the platform's byte order.
            var messageChecksum = BitConverter.ToUInt16(spectraArray, BinMessageLength - 2);
            // Updating _lastChecksum only after this check means a rejected spectrum does not
            // change the duplicate comparison for the next one.
            if ((messageChecksum != measurementChecksum) || (measurementChecksum == _lastChecksum))
            {
                Logger.Instance.LogDebug("Measurement malformed CRC Error", new Dictionary<string, string>() {
                    {"Checksum found", messageChecksum.ToString() },
                    {"Checksum calculated", measurementChecksum.ToString() }, {"Checksum last",_lastChecksum.ToString() } }, nameof(RequestAndReadSpectraAsync));
                throw new HalException("Measurement malformed CRC Error", HalError.HalErrorCode.HAL1030_ChecksumError, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
            _lastChecksum = measurementChecksum;
            return ExtractMeasurement(spectraArray);
        }

        /// <summary>
        /// Appends received chunks until at least BinMessageLength bytes are buffered. Each chunk
        /// resets the read timeout, aborts on an exact "BD\n", and has a leading command echo
        /// removed. On a timeout it runs Reconnect and rethrows. A final length other than exactly
        /// BinMessageLength throws a plain Exception.
        /// </summary>
        private async Task<List<byte>> ReadSpectra(byte[] commandStringArray, string commandString)
        {
            List<byte> buffer = new List<byte>();

            int maxTries = 3;
            int tryCounter = 0;

            while (tryCounter < maxTries)
            {
                try
                {
                    while (buffer.Count < BinMessageLength)
                    {
                        byte[] messageDataRaw = await ReadAsync();
                        // Resetting the timeout after every chunk makes the allowance apply per
                        // chunk rather than to the whole spectrum.
                        _sDConnection.ReadTimeout = GetResponseTimeOutForCommand(commandString);

                        // The device answers with "BD\n" instead of data, and the caller decides
                        // whether this means skimming failed.
                        if (messageDataRaw.SequenceEqual(_byteArrBD))
                        {
                            throw new ResponseMismatchException("ResponseMismatchException", System.Text.Encoding.ASCII.GetString(messageDataRaw), commandString);
                        }

                        byte[] responseByteArray = new byte[messageDataRaw.Length];
                        messageDataRaw.CopyTo(responseByteArray, 0);

                        byte[] compareByteArray = new byte[4];

                        bool arraysAreEqual = true;

                        // Compares the start of the chunk with the expected echo, for example
                        // "abc\n" for the command "abc 1".
                        for (int i = 0; i < commandStringArray.Length; i++)
                        {
                            if (messageDataRaw[i] != commandStringArray[i])
                            {
                                arraysAreEqual = false;
                                break;
                            }
                        }


                        if (arraysAreEqual)
                        {
                            // If the echo filled the whole chunk, the next chunk is read so that
                            // data, not an empty array, reaches the button-line check.
                            messageDataRaw = messageDataRaw.Skip(commandStringArray.Length).ToArray();
                            if (messageDataRaw.Length == 0)
                            {
                                messageDataRaw = await ReadAsync();
                            }
                        }
                        Array.Copy(messageDataRaw, compareByteArray, compareByteArray.Length);
                        if (buffer.Count == 0)
                        {
                            // Only the first data chunk is cleaned. Each pass strips one 4-byte
                            // "xbp\n", so "xbp\nxbp\n<data>" loses 8 bytes. The loop stops once
                            // fewer than four bytes remain.
                            while (_byteArrxbp.SequenceEqual(compareByteArray))
                            {
                                byte[] newMessageDataRaw = new byte[messageDataRaw.Length - 4];
                                Array.Copy(messageDataRaw, 4, newMessageDataRaw, 0, newMessageDataRaw.Length);
                                messageDataRaw = newMessageDataRaw;
                                if (messageDataRaw.Length < 4)
                                {
                                    break;
                                }
                                Array.Copy(messageDataRaw, compareByteArray, compareByteArray.Length);
                            }
                        }
                        buffer.AddRange(messageDataRaw);
                    }
                }
                catch (TimeoutException te)
                {
                    await Reconnect(te);
                    throw;
                }
                tryCounter++;
            }
            // Chunks that overshoot the expected length are not trimmed, so any overshoot ends
            // here as an error.
            if (buffer.Count != BinMessageLength)
            {
                throw new Exception();
            }
            return buffer;
        }


        /// <summary>
        /// Gives the command's first word plus a newline: "abc 5" and "abc" both give "abc\n".
        /// </summary>
        private static string GetAwaitedCommandResponse(string commandString)
        {
            return $"{(commandString.Contains(' ') ? commandString.Split(' ')[0] : commandString)}\n";
        }

        /// <summary>
        /// Maps each spectrum type to its command text. Any unlisted type is logged and rejected
        /// with ArgumentException.
        /// </summary>
        private static string GetMeasurementTypeCommandString(CalibrationMeasurementType calibrationMeasurementType)
        {
            string command;
            switch (calibrationMeasurementType)
            {
                case CalibrationMeasurementType.Measurement:
                    command = DeviceCommandsHelper.ExecuteStartMeasurement.ToString();
                    break;
                case CalibrationMeasurementType.OpenPortMeasurement:
                    command = DeviceCommandsHelper.GetCalibrationDarkMeasurement.ToString();
                    break;
                case CalibrationMeasurementType.ReferencTargetMeasurement1:
                    command = DeviceCommandsHelper.GetCalibrationReferenceMeasurement.ToString();
                    break;
                case CalibrationMeasurementType.ReferencTargetMeasurement2:
                    command = DeviceCommandsHelper.GetCalibrationReferenceMeasurement2.ToString();
                    break;
                case CalibrationMeasurementType.DarkResistance:
                    command = DeviceCommandsHelper.ExecuteDarkResistanceMeasurement.ToString();
                    break;
                default:
                    ArgumentException ex = new ArgumentException("Unknown CalibarationMeasurementType");
                    Logger.Instance.LogError(ex);
                    throw ex;
            }
            return command;
        }

        /// <summary>
        /// Builds CalibrationData from the collected measurements, the health status of the given
        /// status and the second reference spectrum's timestamp. When called from
        /// GatherCalibrationMeasurementsAsync, DeviceStatus is the same object that was passed in,
        /// because HandleStatusMessage has just set it.
        /// </summary>
        protected (CalibrationData, HalError) CompleteCalibrationData(DeviceStatusTriNirsd deviceStatus)
        {
            lock (DeviceStatus)
            {
                var calibrationMeasurementList = _calibrationCollection.ToList();
                var calibrationHealthStatus = new CalibrationHealthStatus(deviceStatus.CalibrationIsSuccessful, deviceStatus);

                // The second reference spectrum's timestamp dates the whole calibration and is
                // also stored in CalibrationTimestamp below.
                _calibrationData = new CalibrationData(calibrationMeasurementList, calibrationHealthStatus, _calibrationCollection.Reference2.Measurement.Timestamp);

                // Read from the DeviceStatus property rather than the parameter. That property is
                // the status HandleStatusMessage published last.
                _sDCalibrated = DeviceStatus.CalibrationIsSuccessful;

                HalError halError = null;
                // On failure the first matching flag selects the error: ratio, then reference mean
                // or variance, then minimum average, then missing target. If none match, the error
                // stays null.
                if (!_sDCalibrated)
                {
                    if (deviceStatus.CalibrationRatioFail)
                    {
                        halError = new HalError(HalError.HalErrorCode.HAL2021_UnexpectedRatio, new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
                    }
                    else if (deviceStatus.RefCalMeanError || deviceStatus.RefCalVarError)
                    {
                        halError = new HalError(HalError.HalErrorCode.HAL2024_ReferenceVarianceError, new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
                    }
                    else if (deviceStatus.RefCalMinAvgError)
                    {
                        halError = new HalError(HalError.HalErrorCode.HAL2022_InsufficientReferenceSignal, new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
                    }
                    else if (deviceStatus.TargetMissingError)
                    {
                        halError = new HalError(HalError.HalErrorCode.HAL2020_ReferenceInvalid, new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
                    }
                }

                CalibrationTimestamp = _calibrationCollection.Reference2.Measurement.Timestamp;
                _calibrationCollection = null;
                return (_calibrationData, halError);
            }
        }

        /// <summary>
        /// These overloads append the value directly to the command's text and then go through the
        /// string overload, so they share its buffer drain, timeout and reply check.
        /// </summary>
        protected async Task<string> SendAndReceiveStringAsync(DeviceCommandsHelper.Command command, int value)
        {
            string commandString = command.ToString();
            return await SendAndReceiveStringAsync(commandString + value.ToString());
        }

        protected async Task<string> SendAndReceiveStringAsync(DeviceCommandsHelper.Command command, string value)
        {
            string commandString = command.ToString();
            return await SendAndReceiveStringAsync(commandString + value);
        }

        protected async Task<string> SendAndReceiveStringAsync(DeviceCommandsHelper.Command command)
        {
            string commandString = command.ToString();
            return await SendAndReceiveStringAsync(commandString);
        }

        /// <summary>
        /// Drains leftover input first so that the read sees this command's reply, then writes the
        /// line and reads one line. Button-press lines are skipped and raise ButtonPressed. Any
        /// write or read error becomes a CommunicationException, logged with the command and the
        /// latest RSSI and response times.
        /// </summary>
        protected async Task<string> SendAndReceiveStringAsync(string commandString)
        {
            // Leftovers are logged as a BufferNotEmpty error but do not stop the command.
            await ClearConnectionBufferQueue();
            string responseString = "";

            //Set different timeout for certain commands
            _sDConnection.ReadTimeout = GetResponseTimeOutForCommand(commandString);
            try
            {
                await WriteLineAsync(commandString);
                responseString = await ReadLineAsync();

                // A button press may arrive between command and reply, so the read repeats until a
                // reply of another kind appears.
                while (responseString.StartsWith(DeviceCommandsHelper.ExecuteButtonPress.ToString()))
                {
                    ButtonPressed?.Invoke(this, new ButtonEventArgs());
                    responseString = await ReadLineAsync();
                }
            }
            catch (Exception e)
            {
                // The original exception becomes the inner exception, and the code HAL4000 is what
                // callers see.
                var ex = new CommunicationException("CommunicationException occured", HalError.HalErrorCode.HAL4000_CommunicationGenericError, e);


                var rssi = _rssiList.TakeLast(NoOfLatestEntriesToConsider);
                var respTime = _responseTimesList.TakeLast(NoOfLatestEntriesToConsider);
                LogError(e, new Dictionary<string, string>
                {
                    { "CallingMethod", $"{nameof(SendAndReceiveStringAsync)}()"},
                    { "Command sent",  commandString},
                    { "Response received",  responseString},
                    { "RSSIValues", string.Join(", ", rssi)},
                    { "RespTimeValues", string.Join(", ", respTime)},
                });
                throw ex;
            }

            var splittedIndex = responseString.IndexOf(" ");
            string splittedResponseCommand = responseString;
            // A reply that starts with a space keeps the whole string as its command part.
            if (splittedIndex > 0)
            {
                splittedResponseCommand = responseString.Substring(0, splittedIndex);
            }

            // The reply's first word must be a prefix of the command. For example, command "abc 5"
            // with reply "abc 1" passes, while "xyz 1" fails. The empty check is needed because
            // every string starts with the empty string.
            if (!commandString.StartsWith(splittedResponseCommand) || responseString == "")
            {
                throw new ResponseMismatchException("ResponseMismatchException", responseString, commandString);
            }
            return responseString;
        }

        /// <summary>
        /// Starts from CommunicationTypeDelay and adds time based on the command's first word.
        /// Commands not listed get only the base delay, for example 500 ms over CDC.
        /// </summary>
        private int GetResponseTimeOutForCommand(string commandString = "")
        {
            string commandStart;
            commandStart = (commandString.IndexOf(' ') == -1) ? commandString : commandString.Split(' ')[0];

            int responseTimeoutInMilliseconds = CommunicationTypeDelay;
            int responseOverhead = 5000;
            switch (commandStart)
            {
                case "xsm":
                case "xcaldark":
                case "xdm":
                    // The int cast truncates the duration before multiplying. On BLE with 2.5 s
                    // this gives 2500 + 2000 + 5000 = 9500 ms, and with 0.5 s the duration part
                    // adds nothing.
                    responseTimeoutInMilliseconds += ((int)_measurementDurationInS * 1000) + responseOverhead;
                    break;
                case "xcalref":
                    // Twice the measurement allowance, so on CDC at 2 s: 500 + 4000 + 5000 = 9500
                    // ms.
                    responseTimeoutInMilliseconds += (2 * ((int)_measurementDurationInS * 1000)) + responseOverhead;
                    break;
                case "xskim":
                    responseTimeoutInMilliseconds += responseOverhead;
                    break;
                case "xdm imped":
                    responseTimeoutInMilliseconds += responseOverhead + 4500;
                    break;
                case "xfwwrite":
                    responseTimeoutInMilliseconds += FirmwareUpdateRebootTimeout;
                    break;
            }
            return responseTimeoutInMilliseconds;
        }


        /// <summary>
        /// Reads and discards every queued chunk before a new command, then logs their text as a
        /// BufferNotEmpty error with the message history attached. Nothing is thrown, so the
        /// command that follows still runs.
        /// </summary>
        private async Task ClearConnectionBufferQueue()
        {
            if (_sDConnection.BufferEntryCount > 0)
            {
                List<byte[]> responseByteArrayList = new List<byte[]>();
                while (_sDConnection.BufferEntryCount > 0)
                {
                    responseByteArrayList.Add(await ReadAsync());
                }
                string response = "";
                responseByteArrayList.ForEach(i =>
                {
                    response += System.Text.Encoding.ASCII.GetString(i);
                });
                var exception = new CommunicationException("BufferNotEmpty", HalError.HalErrorCode.HAL4030_BufferNotEmpty);
                var attachment = new TextErrorAttachement(_messagesList.GetMessages(false), "MessageLog.txt");
                LogError(exception, new Dictionary<string, string>()
                {
                { "Caller", $"{nameof(ClearConnectionBufferQueue)}()"}, { "Response", response }}, attachment);
            }
        }


        //Define our way to communicate with particular connection
        public async Task WriteLineAsync(string commandString)
        {
            // Every command is logged to _messagesList first. CDC writes the ASCII command plus
            // 0x0A in a single write. Any link type other than BLE and CDC throws
            // NotImplementedException.
            int mtu = _bleTransmitMtu - 2; //BLE - 2
            _messagesList.AddMessage(false, commandString, this);
            if (_sDConnection.GetConnectionType() == ConnectionType.CDC)
            {
                byte[] byteArray = new byte[commandString.Length + 1];
                byteArray[commandString.Length] = 0x0a;
                System.Text.Encoding.ASCII.GetBytes(commandString).CopyTo(byteArray, 0);
                await ((IAsyncConnection)_sDConnection).WriteAsync(byteArray);
            }
            else if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
            {
                // A BLE command of up to mtu characters fits in one packet: 0x01, the command,
                // then 0x0A.
                if (commandString.Length <= mtu)
                {
                    byte[] byteArray = new byte[commandString.Length + 2];
                    byteArray[0] = 0x01;
                    byteArray[commandString.Length + 1] = 0x0a;
                    System.Text.Encoding.ASCII.GetBytes(commandString).CopyTo(byteArray, 1);
                    await ((IAsyncConnection)_sDConnection).WriteAsync(byteArray);
                }
                else
                {
                    //Message longer than MTU size, split in MTU sized packages
                    List<byte[]> splittedCommandString = new List<byte[]>();
                    // Longer commands go out in mtu-character slices, each starting with 0x01, and
                    // only the last slice ends with 0x0A. With mtu 238, a 500-character command
                    // becomes slices of 238, 238 and 24 characters, sent as packets of 239, 239
                    // and 26 bytes.
                    int packageLength = mtu;
                    for (int i = 0; i * mtu < commandString.Length; i++)
                    {
                        byte[] package = new byte[mtu + 1];
                        if (i * mtu + mtu >= commandString.Length)
                        {
                            // The last slice takes the remaining characters, and its packet gets
                            // one extra byte for the trailing newline.
                            packageLength = commandString.Length - i * mtu;
                            package = new byte[packageLength + 2];
                            package[package.Length - 1] = 0x0a;
                        }
                        package[0] = 0x01;
                        string packageString = commandString.Substring(i * mtu, packageLength);
                        System.Text.Encoding.ASCII.GetBytes(packageString).CopyTo(package, 1);
                        splittedCommandString.Add(package);
                    }

                    foreach (byte[] package in splittedCommandString)
                    {
                        await ((IAsyncConnection)_sDConnection).WriteAsync(package);
                    }
                }
            }
            else
            {
                throw new NotImplementedException("DevTriNIRSD0X only supports only BLE and CDC");
            }

        }

        /// <summary>
        /// Blocking wrapper that runs the async version on the thread pool and discards the
        /// measurement.
        /// </summary>
        public void InitializeMeasurement()
        {
            var task = Task.Run(async () =>
            {
                return await InitializeMeasurementAsync().ConfigureAwait(false);
            });
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// The task is stored before it is awaited, so IsPerformingAction treats the device as busy
        /// until the measurement ends.
        /// </summary>
        public async Task<Measurement> InitializeMeasurementAsync()
        {
            _measurementTask = InitializeMeasurementAsyncPrivate();
            return await _measurementTask;
        }


        /// <summary>
        /// Rejects the call when the device is disposed, has no connection, is busy, runs outdated
        /// firmware or is uncalibrated. Then, with the semaphore held and the timer stopped, it
        /// disables the button, checks status, reads the spectrum, updates RSSI and handles the
        /// post-measurement status.
        /// </summary>
        protected async Task<Measurement> InitializeMeasurementAsyncPrivate()
        {
            ThrowIfDisposedOrTaskCancelationSource();

            if (IsPerformingAction)
            {
                throw new HalException("Measurement not possible. Device is busy!", HalError.HalErrorCode.HAL1011_DeviceNotReadyDeviceBusy);
            }

            if (!IsDeviceSupported())
            {
                throw new HalException("Measurement not possible. Not supported anymore, perform an update!", HalError.HalErrorCode.HAL3321_FirmwareOutdated);
            }

            if (!_sDCalibrated)
            {
                throw new HalException("Measurement not possible. Calibration needed!", HalError.HalErrorCode.HAL1010_DeviceNotReadyUncalibrated);
            }

            // The timer stops before the semaphore wait, so an alive check cannot start between
            // the busy check and the measurement.
            _timerSDAlive.Stop();
            await WaitForSemaphore();
            Measurement measurement;
            try
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonDisable);

                await CheckDeviceStatus(nameof(InitializeMeasurementAsyncPrivate));

                measurement = await RequestAndReadSpectraAsync();

                await UpdateReceivedSignalStrengthIndicator();

                await RequestAndHandleStatusMessageAfterMeasurement();

                // With a zero cooldown delay, the button mode disabled at the start is restored.
                if (_coolDownDelay == 0)
                {
                    await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
                }
            }
            catch (HalException te)
            {
                // HalExceptions release the semaphore and rethrow. When auto-reconnect is off,
                // HandleFailedMeasurement runs first.
                if (te is ResponseMismatchException rme)
                {
                    LogResponseMismatchException(rme, new Dictionary<string, string>() { { "Caller", nameof(InitializeMeasurementAsyncPrivate) } });
                }

                // CommunicationExceptions leave the timer stopped; all other HalExceptions restart
                // it.
                if (!(te is CommunicationException))
                {
                    _timerSDAlive.Start();
                }
                _semaphore.Release();

                if (!AutoReconnect)
                {
                    await HandleFailedMeasurement();
                }
                throw;
            }
            catch (Exception)
            {
                // Non-Hal failures leave the timer stopped. When auto-reconnect is off, they are
                // handled as a lost port before rethrowing.
                _semaphore.Release();

                if (!AutoReconnect)
                {
                    // With auto-reconnect off, this drops and disposes the connection, cancels the
                    // token and raises DeviceDisconnected.
                    SDConnection_PortDisconnected(this, EventArgs.Empty);
                    await HandleFailedMeasurement();
                }

                throw;
            }

            _semaphore.Release();
            _timerSDAlive.Start();
            return measurement;
        }

        /// <summary>
        /// Adds command, response and exception name to the caller's dictionary. Callers must not
        /// already use these keys, because Dictionary.Add throws on duplicates. It attaches this
        /// class's message history and, while a connection exists, the connection's own history.
        /// </summary>
        private void LogResponseMismatchException(ResponseMismatchException rme, Dictionary<string, string> dictionary)
        {
            dictionary.Add("Command", rme.Command);
            dictionary.Add("Response", rme.Response);
            dictionary.Add("Exception", nameof(ResponseMismatchException));

            var attachment = new TextErrorAttachement("DevTriNIRS01 MessageLog\n" + _messagesList.GetMessages(true) + (_sDConnection != null ? ("\n\nConnection MessageLog\n" + _sDConnection.CommunicationHistory) : ""), "MessageLog.txt");
            LogError(rme, dictionary, attachment);
        }

        /// <summary>
        /// Hook for derived classes, called after a failed measurement when auto-reconnect is off.
        /// The base version completes at once.
        /// </summary>
        protected virtual Task HandleFailedMeasurement()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Virtual so that derived classes can change how the status after a measurement is fetched
        /// or handled.
        /// </summary>
        protected virtual async Task<DeviceStatusTriNirsd> RequestAndHandleStatusMessageAfterMeasurement()
        {
            var deviceStatusMessage = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);
            return await HandleStatusMessage(deviceStatusMessage);
        }

        /// <summary>
        /// Queries and handles a status, then throws for the first blocking condition in this
        /// order: empty battery (which also sets _batteryEmptyErrorThrown), TEC error, TEC
        /// temperature not reached, cooldown. Messages include the caller's name and the raw status
        /// in hex.
        /// </summary>
        private async Task CheckDeviceStatus([CallerMemberName] string callingMethodName = "")
        {
            var statusString = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);

            DeviceStatusTriNirsd deviceStatus = await HandleStatusMessage(statusString);
            if (deviceStatus.BatteryEmptyError)
            {
                var exception = new BatteryEmptyErrorException($"{callingMethodName} failed, caused by BatteryEmptyError {deviceStatus.RawStatusCalibration:X}");
                Logger.Instance.LogError(exception, new Dictionary<string, string> { { "Status", statusString } });
                _batteryEmptyErrorThrown = true;
                throw exception;
            }
            else if (deviceStatus.TECError)
            {
                var exception = new SensorTemperatureErrorTECException($"{callingMethodName} failed, caused by SensorTemperatureErrorTEC {deviceStatus.RawStatusCalibration:X}");
                Logger.Instance.LogError(exception, new Dictionary<string, string> { { "Status", statusString } });
                throw exception;
            }
            else if (!deviceStatus.TECTempOK)
            {
                var exception = new SensorTemperatureErrorException($"{callingMethodName} failed, caused by SensorTemperatureError {deviceStatus.RawStatusCalibration:X}");
                Logger.Instance.LogError(exception, new Dictionary<string, string> { { "Status", statusString } });
                throw exception;
            }
            else if (deviceStatus.CoolDownActive)
            {
                // The cooldown error carries the delay in whole seconds; for example, 4500 ms
                // gives "4" through integer division.
                throw new HalException($"{callingMethodName} failed, caused by Cooldown {deviceStatus.RawStatusCalibration:X}", new HalError(HalError.HalErrorCode.HAL1025_CooldownActive, (_coolDownDelay / 1000).ToString(), ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
            }
        }

        /// <summary>
        /// Compares the parsed firmware version with the supported minimum. For example, 1.7.23
        /// fails and 1.7.24 passes. GenericError is raised on every failing call, so repeated
        /// checks raise it repeatedly.
        /// </summary>
        protected virtual bool IsDeviceSupported()
        {
            if (_firmwareVersion < _minimumFirmWareSupportedVersion)
            {
                GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL3321_FirmwareOutdated, new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart))));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocking wrapper. A HalException becomes a GenericError and the result false; any other
        /// exception propagates to the caller.
        /// </summary>
        public bool UpdateFirmware(byte[] firmwareByteArray)
        {
            try
            {
                return Task.Run(async () =>
                {
                    return await UpdateFirmwareAsync(firmwareByteArray).ConfigureAwait(false);
                }).GetAwaiter().GetResult();
            }
            catch (HalException e)
            {
                GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(e.Code, new ErrorHandlingInstruction(e.Instruction))));
                return false;
            }
        }

        /// <summary>
        /// Checks the firmware and bootloader minimums and stops the alive timer. It then disables
        /// the button, validates, slices and erases, sends every package, asks the device to
        /// verify, triggers the update and reconnects to compare versions. Mismatches and timeouts
        /// become an upload-error HalException. This method takes no semaphore and does not restart
        /// the timer.
        /// </summary>
        public async Task<bool> UpdateFirmwareAsync(byte[] firmwareByteArray)
        {
            FirmwareUpdateSupportedCheck();

            _timerSDAlive.Stop();

            try
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonDisable);

                var uF2Packages = await PrepareFirmwareUpdate(firmwareByteArray);

                await CopyNewFirmwareToDevice(uF2Packages);

                await TransferedFirmwareCheck(firmwareByteArray);

                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteFirmWareUpdate.ToString());

                // Disconnect removes the handlers but keeps the connection object, so
                // ReconnectToDeviceAndCheckFWVersion can reopen it after the reboot wait.
                Disconnect();

                return await ReconnectToDeviceAndCheckFWVersion();
            }
            catch (ResponseMismatchException rme)
            {
                LogError(rme, new Dictionary<string, string> { { nameof(UpdateFirmwareAsync), nameof(ResponseMismatchException) } });
                throw new HalException("E3315_FirmwareUpdateErrorUpload", HalError.HalErrorCode.HAL3315_FirmwareUpdateErrorUpload, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
            catch (TimeoutException te)
            {
                LogError(te, new Dictionary<string, string> { { nameof(UpdateFirmwareAsync), "TimeOutException" } });
                throw new HalException("E3315_FirmwareUpdateErrorUpload", HalError.HalErrorCode.HAL3315_FirmwareUpdateErrorUpload, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
        }

        /// <summary>
        /// Waits the reboot time, then makes up to three connect attempts 2 s apart, treating
        /// exceptions as failures. The last attempt starts 4000 + 3 × 2000 = 10000 ms after the
        /// call. Once connected it reads the firmware version, disconnects and raises
        /// DeviceDisconnected.
        /// </summary>
        private async Task<bool> ReconnectToDeviceAndCheckFWVersion()
        {
            bool connected = false;
            // The device gets at least FirmwareUpdateRebootTimeout before the first attempt, plus
            // 2000 ms per attempt.
            await Task.Delay(FirmwareUpdateRebootTimeout);

            for (int i = 0; i < 3; ++i)
            {
                await Task.Delay(2000);

                try
                {
                    connected = Connect();
                }
                catch (Exception)
                {
                }

                if (connected)
                {
                    break;
                }
            }

            if (connected)
            {
                Version receivedFWVersion;
                try
                {
                    receivedFWVersion = ExtractFWVersion(await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetFirmwareVersion));
                }
                catch (Exception e)
                {
                    LogError(e, new Dictionary<string, string>
                    {
                        {"Caller", nameof(ReconnectToDeviceAndCheckFWVersion)},
                        {"OldFWVersion", _firmwareVersion.ToString() },
                        {"ReceivedFWVersion", $"Could not receive FW Version." }
                    });
                    return false;
                }

                Disconnect();
                DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
                // An unchanged version counts as a failed update, even though the device
                // reconnected. A failed version read returns false earlier, without disconnecting
                // or raising DeviceDisconnected.
                if (receivedFWVersion == _firmwareVersion)
                {
                    HalException e = new HalException("Firmwareversion did not change after Firmwareupdate", HalError.HalErrorCode.HAL3317_FirmwareUpdateErrorVersionUnchanged, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
                    LogError(e, new Dictionary<string, string>
                    {
                        {"Caller", nameof(ReconnectToDeviceAndCheckFWVersion)},
                        {"OldFWVersion", _firmwareVersion.ToString() },
                        {"ReceivedFWVersion", receivedFWVersion.ToString() }
                    });
                    throw e;
                }
                return true;
            }

            DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
            var exception = new HalException("Could not reconnect to device after Firmwareupdate", HalError.HalErrorCode.HAL3318_FirmwareUpdateErrorReconnectFailed, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            LogError(exception, new Dictionary<string, string>
                    {
                        {"Caller", nameof(ReconnectToDeviceAndCheckFWVersion)},
                        {"OldFWVersion", _firmwareVersion.ToString() },
                    });

            throw exception;
        }

        /// <summary>
        /// The device's reply must be exactly the command text followed by " 1". A reply ending in
        /// " 0" means a wrong checksum, and any other reply is an unknown result; both restore
        /// passive button mode and throw. The local CRC of the image is only written to the logs.
        /// </summary>
        private async Task TransferedFirmwareCheck(byte[] firmwareByteArray)
        {
            var result = await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteCheckNewFirmWare);

            var checksum = _crc.ComputeChecksum(firmwareByteArray).ToString("X");

            // Compared against the command text plus " 1", so the whole reply must match, not just
            // its first word.
            if (result == DeviceCommandsHelper.ExecuteCheckNewFirmWare?.ToString() + " 1")
            {
                Logger.Instance.LogInfo("Firmware transmission successful", new Dictionary<string, string> { { "CDC", checksum } }, nameof(TransferedFirmwareCheck));
            }
            else
            {
                if (result == DeviceCommandsHelper.ExecuteCheckNewFirmWare?.ToString() + " 0")
                {
                    //There was the wrong checksum transmitted
                    await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
                    Logger.Instance.LogWarning("Checksum Error of new FW", new Dictionary<string, string> { { "CDC", checksum } }, nameof(TransferedFirmwareCheck));
                    throw new HalException("E3310_FirmwareUpdateError", HalError.HalErrorCode.HAL3310_FirmwareUpdateError, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
                }
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
                Logger.Instance.LogWarning("Firmware Checksum Error returned unknown", new Dictionary<string, string> { { "CDC", checksum }, { "response", result } }, nameof(TransferedFirmwareCheck));
                throw new HalException("E3310_FirmwareUpdateError", HalError.HalErrorCode.HAL3310_FirmwareUpdateError, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
        }

        /// <summary>
        /// Reports progress once before sending, with 0 done, and again after each package; three
        /// packages give 0/3, 1/3, 2/3 and 3/3. Each Ascii85 package is appended to the write
        /// command, and a 512-byte block encodes to at most 640 characters, so over BLE
        /// WriteLineAsync splits it into several packets.
        /// </summary>
        private async Task CopyNewFirmwareToDevice(Queue<string> uF2Packages)
        {
            int totalPackages = uF2Packages.Count;
            FirmWareUpdateProgress?.Invoke(this, new FirmWareUpdateProgessEventArgs(totalPackages, totalPackages - uF2Packages.Count));
            while (uF2Packages.Count > 0)
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteWriteFirmWare, uF2Packages.Dequeue());
                FirmWareUpdateProgress?.Invoke(this, new FirmWareUpdateProgessEventArgs(totalPackages, totalPackages - uF2Packages.Count));
            }
        }

        /// <summary>
        /// Validates and slices the image before sending the erase command, so an invalid file
        /// throws before anything on the device is erased.
        /// </summary>
        private async Task<Queue<string>> PrepareFirmwareUpdate(byte[] firmwareByteArray)
        {
            await FirmwareFileCheck(firmwareByteArray);

            var uF2Packages = CutFirmwareToPieces(firmwareByteArray);

            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteErase2ndFirmWare);

            return uF2Packages;
        }

        /// <summary>
        /// Rejects null images and images whose length is zero or not a multiple of 512, restoring
        /// passive button mode before throwing. For example, 2048 bytes pass and 2050 fail.
        /// </summary>
        private async Task FirmwareFileCheck(byte[] firmwareByteArray)
        {
            if (firmwareByteArray == null)
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
                Logger.Instance.LogWarning("Invalid FW file", new Dictionary<string, string> { { "firmwareByteArray", "null" } }, nameof(FirmwareFileCheck));
                throw new HalException("E3310_FirmwareUpdateError", HalError.HalErrorCode.HAL3310_FirmwareUpdateError, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
            // The multiple-of-512 rule guarantees that CutFirmwareToPieces never reads past the
            // end of the array.
            if (firmwareByteArray.Length % 512 != 0 || firmwareByteArray.Length == 0)
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
                Logger.Instance.LogWarning("Invalid FW file", new Dictionary<string, string> { { "firmwareByteArray.Length", firmwareByteArray.Length.ToString() } }, nameof(FirmwareFileCheck));
                throw new HalException("E3314_FirmwareUpdateErrorLenght", HalError.HalErrorCode.HAL3314_FirmwareUpdateErrorLenght, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
        }

        /// <summary>
        /// Refuses an update when the firmware is older than 1.7.5, for example 1.7.4, or the
        /// bootloader is older than 1.2, for example 1.1. The device name is passed into the error.
        /// </summary>
        private void FirmwareUpdateSupportedCheck()
        {
            if (_minimumFirmWareVersionFeatureOtaFWUpdate > _firmwareVersion)
            {
                throw new HalException("E3011_OTAFirmwareUpdateNotSupportedFW", new HalError(HalError.HalErrorCode.HAL3311_FirmwareOTAUpdateNotSupportedFW, _deviceName, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
            }

            if (_minimumBootLoaderVersionFeatureOtaFWUpdate > _bootLoaderVersion)
            {
                throw new HalException("E3312_FirmwareOTAUpdateNotSupportedBL", new HalError(HalError.HalErrorCode.HAL3312_FirmwareOTAUpdateNotSupportedBL, _deviceName, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
            }
        }

        /// <summary>
        /// Splits the image into consecutive 512-byte blocks and Ascii85-encodes each block to a
        /// string, so a 2048-byte image gives four packages sent in order.
        /// </summary>
        private Queue<string> CutFirmwareToPieces(byte[] firmwareByteArray)
        {
            var uF2Packages = new Queue<string>();
            for (int i = 0; i < firmwareByteArray.Length; i += 512)
            {
                var sub = new ReadOnlySpan<byte>(firmwareByteArray, i, 512);
                uF2Packages.Enqueue(Base85.Ascii85.Encode(sub));
            }

            return uF2Packages;
        }

        /// <summary>
        /// Used only by the port-disconnect handler. The other paths raise DeviceDisconnected
        /// directly.
        /// </summary>
        private void OnDisconnected()
        {
            DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
        }
        #endregion

        #region Private functions
        /// <summary>
        /// With auto-reconnect off, the first call stops the timer, cancels pending semaphore
        /// waits, unsubscribes, disposes and clears the connection, and raises DeviceDisconnected.
        /// _closing makes later calls return at once. With auto-reconnect on, it does nothing.
        /// </summary>
        private void SDConnection_PortDisconnected(object sender, EventArgs e)
        {
            if (!AutoReconnect)
            {
                if (_closing)
                {
                    return;
                }
                _closing = true;
                _timerSDAlive.Stop();
                _cancellationTokenSource.Cancel();
                UnsubscribeConnectionEvents(_sDConnection);
                _sDConnection.Dispose();
                _sDConnection = null;
                OnDisconnected();
            }
        }

        /// <summary>
        /// Decodes one received chunk as ASCII and returns one trimmed reply line. On any read
        /// error it first runs Reconnect when auto-reconnect is on, then rethrows.
        /// </summary>
        protected virtual async Task<string> ReadLineAsync()
        {
            try
            {
                var responseStr = System.Text.Encoding.ASCII.GetString(await ReadAsync());

                // A chunk whose only newline is its last character is a single line and is
                // returned trimmed as it is.
                if (responseStr.IndexOf('\n') + 1 == responseStr.Length)
                {
                    return responseStr.Trim();
                }
                // Otherwise button-press lines at the start and end are stripped, each raising
                // ButtonPressed. For example, "xbp\nabc 1\n" raises one event and returns "abc 1".
                while (responseStr.StartsWith("xbp\n"))
                {
                    ButtonPressed?.Invoke(this, new ButtonEventArgs());
                    responseStr = responseStr.Substring(4);
                }
                while (responseStr.EndsWith("xbp\n"))
                {
                    ButtonPressed?.Invoke(this, new ButtonEventArgs());
                    responseStr = responseStr.Substring(0, responseStr.Length - 4);
                }

                return responseStr.Trim();
            }
            catch (Exception e)
            {
                if (AutoReconnect)
                {
                    await Reconnect(e);
                }
                throw;
            }
        }

        /// <summary>
        /// Calls ResetConnection roughly once per second until the link reports connected or
        /// ReconnectTimeInSeconds have passed since the start; the loop always runs at least once.
        /// Each pass takes at least 2 s (1 s in ResetConnection and a 1 s delay), so 20 s allows
        /// about ten attempts.
        /// </summary>
        private async Task Reconnect(Exception e)
        {
            int connectionProblemOccuredTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            Logger.Instance.LogInfo($"Reconnect Started: {connectionProblemOccuredTime}");
            int counter = 0;
            do
            {
                counter++;
                Logger.Instance.LogDebug($"ResetConnection attempt {counter} started, _sDConnection.IsConnected {_sDConnection.IsConnected}");
                ResetConnection();
                Logger.Instance.LogDebug($"ResetConnection attempt {counter}, Result: _sDConnection.IsConnected: {_sDConnection.IsConnected}");
                await Task.Delay(1000);
            } while ((connectionProblemOccuredTime + ReconnectTimeInSeconds) > (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() && !_sDConnection.IsConnected);

            // If the link is still down, it is closed and DeviceDisconnected is raised without any
            // further logging.
            if (!_sDConnection.IsConnected)
            {
                Logger.Instance.LogInfo("Device disconnected!");
                _sDConnection.Disconnect();
                DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
                return;
            }

            // After a successful reconnect, the original error is logged with the message history
            // and monitoring statistics before the link is resynchronized.
            var messageListString = _messagesList.GetMessages(false);
            ErrorAttachement attachment = new TextErrorAttachement(messageListString, "MessageLog.txt");
            LogError(e, new Dictionary<string, string>(), attachment);

            LogDeviceMonitoringData();
            if (_sDConnection.IsConnected)
            {
                try //Try to restore connection:
                {
                    //If device starts command processing, it doesnt accept any commands.
                    _sDConnection.ReadTimeout = 1000;
                    // Reads and discards one chunk with a 1 s timeout to drain a reply still in
                    // flight. A timeout here is ignored.
                    try
                    {
                        await ReadAsync();
                    }
                    catch (Exception) { }

                    // Sends the passive-button command and reads the raw reply. An empty reply
                    // raises DeviceDisconnected; a timeout disconnects and raises it; other errors
                    // only log the original exception again.
                    _sDConnection.ReadTimeout = GetResponseTimeOutForCommand(DeviceCommandsHelper.SetButtonModePassive.ToString());
                    await WriteLineAsync(DeviceCommandsHelper.SetButtonModePassive.ToString());
                    byte[] responsetmpByte = await ReadAsync();

                    // Only an empty decoded reply counts as lost. Any non-empty text, whatever it
                    // says, leaves the device connected.
                    if (System.Text.Encoding.ASCII.GetString(responsetmpByte) == string.Empty)
                    {
                        DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
                    }

                    Logger.Instance.LogInfo($"ResetConnection {counter} attempt, Result: _sDConnection.IsConnected: {_sDConnection.IsConnected}");
                }

                catch (TimeoutException)
                {
                    Logger.Instance.LogWarning("TimeOut! disconnecting Device!");
                    Disconnect();
                    DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
                    return;
                }
                catch (ResponseMismatchException)
                {
                    //Device is probably in measurement mode. Nothing to do.
                }
                catch (Exception)
                {
                    LogError(e, new Dictionary<string, string>(), attachment);
                }
            }
        }


        /// <summary>
        /// Reads one chunk through ReadAsync(0). On BLE the first byte of the chunk is dropped, as
        /// SDConnection_DataReceived also does, and every chunk is added to the message history.
        /// </summary>
        protected virtual async Task<byte[]> ReadAsync()
        {
            byte[] responsetmpByte;
            if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
            {
                // Skip(1) assumes each BLE chunk has at least a one-byte prefix; an empty chunk
                // yields an empty array.
                responsetmpByte = (await ((IAsyncConnection)_sDConnection).ReadAsync(0)).Skip(1).ToArray();
                _messagesList.AddMessage(true, responsetmpByte);
            }
            else
            {
                responsetmpByte = (await ((IAsyncConnection)_sDConnection).ReadAsync(0)).ToArray();
                _messagesList.AddMessage(true, responsetmpByte);
            }
            return responsetmpByte;
        }

        /// <summary>
        /// Builds the Measurement from the int32 at byte offset 8 and a Base64 string of bytes 16
        /// up to length minus 8 (944 bytes for 968). The payload is flagged as encrypted and tagged
        /// with the device id.
        /// </summary>
        protected virtual Measurement ExtractMeasurement(byte[] messageInBytes)
        {
            return new Measurement(
                BitConverter.ToInt32(messageInBytes, 8),
                encrypted: true,
                Convert.ToBase64String(messageInBytes, 16, BinMessageLength - 24),
                _deviceId);
        }

        /// <summary>
        /// Byte overload that decodes the data as ASCII and runs the same handling as the string
        /// overload.
        /// </summary>
        protected async Task<DeviceStatusTriNirsd> HandleStatusMessage(byte[] ba)
        {
            return await HandleStatusMessage(System.Text.Encoding.ASCII.GetString(ba));
        }
        /// <summary>
        /// Parses the status and applies its side effects before publishing it. These cover a new
        /// empty-battery state, failed calibration or needed skimming, a change in TEC precision,
        /// and cooldown start or end. Some branches send further commands through
        /// SendAndReceiveStringAsync, so the caller's exchange must still own the connection.
        /// </summary>
        protected virtual async Task<DeviceStatusTriNirsd> HandleStatusMessage(string statusString)
        {
            var args = ParseStatusString(statusString);
            DeviceStatusTriNirsd deviceStatusTrinirsd = (DeviceStatusTriNirsd)args.DeviceStatus;


            // On a new empty-battery state, raises GenericError, reads the factory calibration
            // info under an unlock, and logs both together with the status.
            if (!_batteryEmptyErrorThrown && deviceStatusTrinirsd.BatteryEmptyError)
            {
                var exception = new BatteryEmptyErrorException("Battery Empty");
                GenericError?.Invoke(this, new GenericErrorEventArgs(exception.HalError));
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteUnlock);
                string factoryCalibrationInfo = await SendAndReceiveStringExtractResponseAsync(DeviceCommandsHelper.GetFactoryCalibrationInfo);
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteLock);
                Logger.Instance.LogError(exception, new Dictionary<string, string>
                {
                    { "Status", statusString},
                    {"FactoryCalibrationInfo", factoryCalibrationInfo }
                });


                _batteryEmptyErrorThrown = true;
            }
            // The flag clears only above 20: set at 5, it stays set at 20 and clears at 21.
            if (_batteryEmptyErrorThrown && deviceStatusTrinirsd.BatteryLevel > 20)
            {
                _batteryEmptyErrorThrown = false;
            }

            // Either condition invalidates the calibration, so later measurements are refused
            // until a calibration succeeds again.
            if ((!deviceStatusTrinirsd.CalibrationIsSuccessful) || (deviceStatusTrinirsd.SkimmingNeeded == true))
            {
                _sDCalibrated = false;
                CalibrationRequested?.Invoke(this, EventArgs.Empty);
            }

            // Reports only changes of precision, with the localized label from Label.
            if (deviceStatusTrinirsd.TECPercision != _tecPrecisionTemp)
            {
                _tecPrecisionTemp = deviceStatusTrinirsd.TECPercision;
                string precision = Label((TecPrecision)_tecPrecisionTemp);

                // Precision 3 is reported as a temperature error. Precision 0 is reported as
                // target reached and 1 or 2 as lowered precision, both without an error message.
                if (_tecPrecisionTemp == (int)TecPrecision.Overheated)
                {
                    GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL3100_SensorTemperatureError,
                        ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart)));
                }
                else if (_tecPrecisionTemp >= 0 && _tecPrecisionTemp < (int)TecPrecision.Overheated)
                {
                    HalError.HalErrorCode errorCode = _tecPrecisionTemp == 0 ? HalError.HalErrorCode.HAL3105_SensorTemperatureTargetReached : HalError.HalErrorCode.HAL3101_SensorTemperatureErrorPrecisionLowered;
                    GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(errorCode, precision,
                        ErrorHandlingInstructions.NoErrorMessage)));
                }
                else
                {
                    Logger.Instance.LogWarning("UndefinedState", new Dictionary<string, string>() { { "MethodName", $"{nameof(HandleStatusMessage)}" }, { "_tecPrecisionTemp", _tecPrecisionTemp.ToString() } });
                }

            }

            // When cooldown starts, the alive timer switches to 250 ms polling so the end of
            // cooldown is noticed quickly.
            if (!_coolDownActive && deviceStatusTrinirsd.CoolDownActive)
            {
                _coolDownActive = true;
                _timerSDAlive.Interval = _coolDownPollingDelay;
            }
            // When cooldown ends, the normal interval and passive button mode are restored. The
            // flag makes each switch happen once per transition.
            if (_coolDownActive && !deviceStatusTrinirsd.CoolDownActive)
            {
                _coolDownActive = false;
                _timerSDAlive.Interval = _timerSDAliveDelay;
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetButtonModePassive);
            }

            // Assigned last, so subscribers see a status whose side effects have already been
            // applied.
            DeviceStatus = deviceStatusTrinirsd;
            return deviceStatusTrinirsd;
        }

        /// <summary>
        /// Expects exactly seven space-separated fields: a leading field that is ignored, Unix
        /// timestamp, battery level, device temperature, TEC temperature, humidity and a hex status
        /// word. For example, "s 100 80 25.1 -5.0 40 0x1A" gives timestamp 100, battery 80 and
        /// status 26. The current RSSI is attached.
        /// </summary>
        private DeviceStatusEventArgs ParseStatusString(string statusStr)
        {
            string[] subStr = statusStr.Split(' ');
            // Any other field count throws a malformed-status CommunicationException before any
            // field is read.
            if (subStr.Count() != 7)
            {
                throw new CommunicationException("Status response malformed", new HalError(HalError.HalErrorCode.HAL4020_CommunicationStatusMalformed, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
            }
            // An unparsable timestamp becomes 0; unparsable float fields become NaN through
            // ParseStringToFloat.
            int.TryParse(subStr[1], out int unixTimeStamp);
            float batteryLevel = ParseStringToFloat(subStr[2]);
            float deviceTemperature = ParseStringToFloat(subStr[3]);
            float tecTemperature = ParseStringToFloat(subStr[4]);
            float humidity = ParseStringToFloat(subStr[5]);
            // Drops the first two characters, such as a "0x" prefix, before hex parsing; an
            // unparsable word gives status 0.
            uint.TryParse(subStr[6].Substring(2), NumberStyles.AllowHexSpecifier | NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint deviceStatus);

            return new DeviceStatusEventArgs(new DeviceStatusTriNirsd()
            {
                Timestamp = unixTimeStamp,
                RawStatusCalibration = deviceStatus,
                BatteryLevel = batteryLevel,
                DeviceTemperature = deviceTemperature,
                TecTemperature = tecTemperature,
                Humidity = humidity,
                ReceivedSignalStrengthIndicator = (int)ReceivedSignalStrengthIndicator,
            });
        }

        /// <summary>
        /// Uses the invariant culture, so "25.1" parses the same under every locale; text that does
        /// not parse gives NaN.
        /// </summary>
        public float ParseStringToFloat(string number)
        {
            if (float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatValue))
            {
                return floatValue;
            }
            else
            {
                return float.NaN;
            }
        }

        /// <summary>
        /// Handles data that arrives outside a command read. It drains the connection's buffer,
        /// drops the first byte of each BLE chunk, joins the chunks, logs them and checks them for
        /// a button press.
        /// </summary>
        void SDConnection_DataReceived(object sender, EventArgs e)
        {
            var bufferEntries = _sDConnection.ReadBuffer();
            // Also ignores data after disposal, because the connection can still raise this event
            // while Dispose runs.
            if (bufferEntries.Length == 0 || _disposedValue)
            {
                return;
            }
            List<byte> recBytes = new List<byte>();
            foreach (byte[] ba in bufferEntries)
            {
                if (_sDConnection.GetConnectionType() == ConnectionType.BLE)
                {
                    recBytes.AddRange(ba.Skip(1).ToList());
                }
                else
                {
                    recBytes.AddRange(ba);
                }
            }

            var messageDataArray = recBytes.ToArray();
            _messagesList.AddMessage(true, messageDataArray);
            try
            {
                ProcessReceivedData(messageDataArray);
            }
            catch (Exception ex)
            {
                Logger.BaseInstance.LogError(ex);
            }

        }


        /// <summary>
        /// Raises ButtonPressed only when the whole trimmed payload equals the button-press
        /// command; a payload that combines it with other text is ignored.
        /// </summary>
        private void ProcessReceivedData(byte[] messageDataArray)
        {
            if (System.Text.Encoding.ASCII.GetString(messageDataArray).Trim() == DeviceCommandsHelper.ExecuteButtonPress.ToString())
            {
                ButtonPressed?.Invoke(this, new ButtonEventArgs());
            }
        }

        public ConnectionType GetConnectionType()
        {
            return _sDConnection.GetConnectionType();
        }

        public string GetDeviceAddress()
        {
            return _deviceAddress;
        }

        public string GetDeviceId()
        {
            return _deviceId;
        }

        public string GetDeviceName()
        {
            return _deviceName;
        }

        public DeviceType GetDeviceType()
        {
            return _spectrometerType;
        }

        public string GetFirmwareVersion()
        {
            return _firmWareVersionString;
        }

        /// <summary>
        /// Initialization counts as complete only when a status has been handled and both the
        /// firmware string and the device id are non-empty.
        /// </summary>
        private bool CheckInitialization()
        {
            return (DeviceStatus != null && !String.IsNullOrEmpty(_firmWareVersionString) && !String.IsNullOrEmpty(_deviceId));
        }

        public void PrintMessageList()
        {
            _messagesList.PrintMessages();
        }

        /// <summary>
        /// Runs the async version on the thread pool and returns at once. Errors from that task do
        /// not reach the caller.
        /// </summary>
        public void ResetOpenPortCalibration()
        {
            _ = Task.Run(async () =>
             {
                 await ResetOpenPortCalibrationAsync();
             });
        }

        /// <summary>
        /// Sends the restore command followed by a status query whose reply is checked but not
        /// passed to HandleStatusMessage.
        /// </summary>
        public async Task ResetOpenPortCalibrationAsync()
        {
            await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecutePreCalibrationRestore);
            await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);
        }

        public void SaveOpenPortCalibration()
        {
            _ = Task.Run(async () =>
            {
                await SaveOpenPortCalibrationAsync();
            });
        }

        /// <summary>
        /// Only when a handled status reports dark calibration OK does it set the pre-calibration
        /// type to ratio, calculate and save. Otherwise it raises GenericError: "not initialized"
        /// when no status exists yet, and "calibration unsuccessful" in the other case.
        /// </summary>
        public async Task SaveOpenPortCalibrationAsync()
        {
            if (DeviceStatus is null || !_deviceStatus.DarkCalOK)
            {
                if (DeviceStatus is null)
                {
                    GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL3010_DeviceNotCorrectlyInitialized,
                    new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart))));
                }
                else
                {
                    GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL2010_CalibrationUnsuccessful,
                    new ErrorHandlingInstruction(ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart))));
                }
            }
            else
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.SetCalibrationOpenPortMeasurementTypeRatio);
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecutePreCalibrationCalculate);
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecutePreCalibrationSaveUser);
            }
        }

        /// <summary>
        /// Holding the semaphore with the timer paused, unlocks, sends the set command and
        /// optionally reads back the get command's value after its first space, then locks again.
        /// On error the semaphore is released and the timer stays stopped; on success the timer
        /// restarts.
        /// </summary>
        private async Task<String> SetDeviceConfiguration(DeviceCommandsHelper.Command setCommand, float value, DeviceCommandsHelper.Command getCommand = null)
        {
            ThrowIfDisposedOrTaskCancelationSource();
            _timerSDAlive.Stop();
            await WaitForSemaphore();

            var returnResponse = string.Empty;
            try
            {
                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteUnlock);

                // The value is truncated to int before it is appended, so 1000.7 is sent as 1000.
                await SendAndReceiveStringAsync(setCommand + ((int)value).ToString());


                if (getCommand != null)
                {
                    returnResponse = await SendAndReceiveStringAsync(getCommand);
                    var idx = returnResponse.IndexOf(" ");
                    if (idx > 0)
                    {
                        returnResponse = returnResponse.Substring(idx + 1);
                    }
                }

                await SendAndReceiveStringAsync(DeviceCommandsHelper.ExecuteLock);
            }
            catch (Exception)
            {
                _semaphore.Release();
                throw;
            }

            _semaphore.Release();
            _timerSDAlive.Start();
            return returnResponse;
        }

        /// <summary>
        /// Queries a fresh status, lets HandleStatusMessage apply it and publish it, and returns
        /// its SkimmingFailed flag.
        /// </summary>
        private async Task<bool> CheckForSkimmingErrorInStatus()
        {
            var deviceStatusMessage = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);
            return (await HandleStatusMessage(deviceStatusMessage)).SkimmingFailed;
        }


        public DeviceType GetDeviceTypeFromGtypeResponse(string response)
        {
            return DeviceTypes.CheckIfSupported(response);
        }

        /// <summary>
        /// Compares floats with a relative tolerance, and values that are exactly equal count as
        /// equal. MeasurementDurationInS uses it to ignore tiny changes.
        /// </summary>
        public static bool NearlyEqual(float a, float b, float epsilon)
        {
            float absA = Math.Abs(a);
            float absB = Math.Abs(b);
            float diff = Math.Abs(a - b);


            if (a.Equals(b))   // used for values near 0
            { // if both are 0.0f or -0.0f
                return true;
            }
            else if (a == 0 || b == 0 || absA + absB < float.MinValue)   // used for values near 0
            { // a or b is zero or both are extremely close to it
              // relative error is less meaningful here
                return diff < (epsilon * float.MinValue);
            }
            else
            {// use relative error
                // For example, 0.5 and 0.500004 with epsilon 0.00001 give 0.000004 / 1.000004 ≈
                // 0.000004, which is below epsilon, so they count as equal.
                return diff / (absA + absB) < epsilon;
            }
        }

        /// <summary>
        /// Checks if device is performing commands. If device is performing commands do nothing, otherwise start the alive check.
        /// </summary>
        private void SDAliveCheckAsync(Object source, ElapsedEventArgs e)
        {

            // The started task is only stored. Exceptions thrown inside it, including the disposed
            // and connection checks, stay on that task and do not reach the timer thread.
            if (IsPerformingAction)
            {
                return;
            }
            _aliveCheckTask = SDAliveCheckAsyncPrivate();

        }

        /// <summary>
        /// Stops the timer while it holds the semaphore, so ticks cannot pile up, then updates RSSI
        /// and handles a fresh status. On any error it releases the semaphore and returns without
        /// restarting the timer, so polling stays off until another successful operation starts it.
        /// </summary>
        private async Task SDAliveCheckAsyncPrivate()
        {
            ThrowIfDisposedOrTaskCancelationSource();


            _timerSDAlive.Stop();
            await WaitForSemaphore();
            try
            {
                await UpdateReceivedSignalStrengthIndicator();
                var deviceStatusMessage = await SendAndReceiveStringAsync(DeviceCommandsHelper.GetDeviceStatus);
                await HandleStatusMessage(deviceStatusMessage);
            }
            catch (Exception)
            {
                _semaphore.Release();
                return;
            }
            _semaphore.Release();
            _timerSDAlive.Start();

        }


        /// <summary>
        /// Guards entry points. A disposed device, or one without a connection (never connected,
        /// failed to connect, or dropped after a port loss), throws a HalException with the
        /// matching code.
        /// </summary>
        private void ThrowIfDisposedOrTaskCancelationSource()
        {
            if (_disposedValue)
            {
                throw new HalException("Device already disposed!", HalError.HalErrorCode.HAL0020_DeviceDisposed);
            }
            else if (_sDConnection == null)
            {
                throw new HalException("No connection to Device!", HalError.HalErrorCode.HAL4100_CommunicationConnectionFailed, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart);
            }
        }


        /// <summary>
        /// Waits on _token, so cancellation through a handled disconnect or Dispose throws
        /// OperationCanceledException. Before InitializeDeviceAsync the token is the default one,
        /// which can never be cancelled.
        /// </summary>
        private async Task WaitForSemaphore()
        {
            await _semaphore.WaitAsync(_token);
        }


        /// <summary>
        /// Creates a disabled, auto-resetting timer with the normal interval and wires each tick to
        /// the alive check. It is called from Connect, so every successful setup creates a new
        /// timer object.
        /// </summary>
        protected virtual void SetTimerSDAliveCheck()
        {
            _timerSDAlive = new System.Timers.Timer(_timerSDAliveDelay)
            {
                AutoReset = true,
                Enabled = false,
            };
            _timerSDAlive.Elapsed += SDAliveCheckAsync;
        }

        /// <summary>
        /// Starts from the DeviceInfo fields and overlays the caller's entries. Caller keys replace
        /// device fields of the same name, and null values are written as "null".
        /// </summary>
        protected void LogError(Exception te, Dictionary<string, string> dictionary, ErrorAttachement errorAttachement = null)
        {
            var deviceInfoDictionary = DeviceInfo.ToDictionary(simplifyDeviceType: true);
            if (dictionary != null)
            {
                dictionary.ToList().ForEach(x => deviceInfoDictionary[x.Key] = x.Value ?? "null");
            }

            if (errorAttachement == null)
            {
                Logger.Instance.LogError(te, deviceInfoDictionary);
                return;
            }
            Logger.Instance.LogError(te, deviceInfoDictionary, errorAttachement);
        }

        /// <summary>
        /// A null task counts as idle, as do finished tasks, because IsCompleted is also true for
        /// faulted ones.
        /// </summary>
        protected bool IsPerformingTask(Task task)
        {
            return task != null && !task.IsCanceled && !task.IsCompleted;
        }

        /// <summary>
        /// Maps each precision to its localized string; any other code throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected static string Label(TecPrecision tecPrecision)
        {
            switch (tecPrecision)
            {
                case TecPrecision.High:
                    return DeviceStrings.PrecisionHigh;
                case TecPrecision.Low:
                    return DeviceStrings.PrecisionLow;
                case TecPrecision.Medium:
                    return DeviceStrings.PrecisionMedium;
                case TecPrecision.Overheated:
                    return DeviceStrings.Overheated;
            }
            throw new ArgumentOutOfRangeException(nameof(tecPrecision));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Over CDC it first sends a best-effort command to switch BLE back on, ignoring errors,
        /// and then removes the event handlers. It then logs monitoring data, cancels pending
        /// waits, stops the timer and marks the device as closing.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (_sDConnection != null)
            {
                if (_sDConnection.GetConnectionType() == ConnectionType.CDC)
                {
                    try
                    {
                        SendAndReceiveStringAsync(DeviceCommandsHelper.SetBleEnable).GetAwaiter().GetResult();
                    }
                    catch (Exception)
                    {
                    }
                }
                UnsubscribeConnectionEvents(_sDConnection);
            }
            LogDeviceMonitoringData();


            _cancellationTokenSource?.Cancel();
            _timerSDAlive.Stop();
            _closing = true;
            // The pause comes before the timer and connection are disposed, so no dispose happens
            // during it.
            Thread.Sleep(500); //500ms next to time to send pending Measurement

            // _disposedValue makes the disposal of timer and connection happen once. The steps
            // above it run on every call.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _timerSDAlive.Dispose();
                    _sDConnection?.Dispose();
                }
                _disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when the last DeviceInfo reports BLE. It computes statistics over both logs
        /// and writes the latest 25 values, the counts and the device identity as one monitoring
        /// entry.
        /// </summary>
        private void LogDeviceMonitoringData()
        {
            if (DeviceInfo.ConnectionType == ConnectionType.BLE)
            {
                var rssiStatistics = HalStatistics.Create(_rssiList);
                rssiStatistics.Evaluate();

                var respTimeStatistics = HalStatistics.Create(_responseTimesList);
                respTimeStatistics.Evaluate();

                Logger.Instance.LogDeviceMonitoring(new DeviceMonitoringException("DeviceMonitoring"), new Dictionary<string, string>()
                {
                    { "LastRssiValues",  _rssiList.JoinLastOrAll(NoOfLatestEntriesToConsider, ", ")},
                    { "LastRespTimesValues",  _responseTimesList.JoinLastOrAll(NoOfLatestEntriesToConsider, ", ")},
                    { "CountRssi", _rssiList.Count.ToString()},
                    { "CountRespTimes", _responseTimesList.Count.ToString()},
                    { "RssiStatistics1",  rssiStatistics.Statistics1},
                    { "rssiStatistics2",  rssiStatistics.Statistics2},
                    { "rssiOutlier",  rssiStatistics.Outlier },
                    { "respTimesStatistics1", respTimeStatistics.Statistics1 }, { "respTimesStatistics2", respTimeStatistics.Statistics2 }, { "respTimesOutlier", respTimeStatistics.Outlier },
                    { "DeviceId", DeviceInfo.DeviceId },
                    { "DeviceType", DeviceInfo.DeviceType.ToString() },
                    { "FirmwareVersion", DeviceInfo.FirmwareVersion }
                });
            }
        }

        /// <summary>
        /// Removes the handlers before closing, so a disconnect event raised by the close is not
        /// handled. The connection object is kept, so the parameterless Connect can reopen it.
        /// </summary>
        public void Disconnect()
        {
            UnsubscribeConnectionEvents(_sDConnection);
            _sDConnection.Disconnect();
        }

        /// <summary>
        /// Reopens the stored connection with handlers subscribed again. It is used after a
        /// firmware update, without creating a new timer.
        /// </summary>
        bool Connect()
        {
            SubscribeConnectionEvents(_sDConnection);
            return _sDConnection.Connect();
        }
        #endregion
    }
}
