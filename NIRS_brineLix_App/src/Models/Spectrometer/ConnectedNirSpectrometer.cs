/*
 * Wraps a hardware handler and turns its events and observable streams into one spectrometer state
 * machine, published through observable state subjects. The constructor subscribes to the handler.
 * The handler's Disconnected event unsubscribes, sets the terminal Disconnected status and
 * completes the subjects. Initialize, UpdateFirmware, Measure and TriggerCalibration each first
 * move the status through CheckAndSetStatus, which throws when disconnected or when the current
 * status is not one of the permitted ones. Each then sets a follow-up status on success or
 * failure. Hardware status updates, calibrator results and device calibration requests also feed
 * back into the status, which gates button presses and CanPerformAction.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Events.Firmware;
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Exceptions.Spectrometer;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.Models.Spectrometer
{
    /// <summary>
    /// Represents a known spectrometer with connection info etc. which is currently connected to the app
    /// </summary>
    public class ConnectedNirSpectrometer : ConnectedSpectrometer
    {
        /// <summary>
        /// Source of the device events, status streams and operations; Disconnect disposes it.
        /// </summary>
        private readonly IHardwareHandler _hardwareHandler;

        /// <summary>
        /// Lifecycle state, starting at NotInitialized; Disconnected is passed as the second
        /// constructor argument alongside the initial value.
        /// </summary>
        private readonly TerminalStateSubject<SpectrometerStatus> _status;
        private readonly StateSubject<BatteryStatus> _batteryStatus;
        private readonly StateSubject<CalibrationStatus> _calibrationStatus;
        private readonly StateSubject<HardwareStatus> _hardwareStatus;
        private readonly StateSubject<HardwareSettings> _hardwareSettings;

        /// <summary>
        /// Serialises CheckAndSetStatus, the switch to Disconnected and the rollback of a failed
        /// initialization, so a check of the current status and the update that follows it cannot
        /// interleave with a disconnect.
        /// </summary>
        private readonly object _statusLock = new object();
        /// <summary>
        /// Kept so DeregisterEventHandlers can end the subscriptions to the handler's status and
        /// settings streams.
        /// </summary>
        private IDisposable _hardwareStatusSubscription;
        private IDisposable _hardwareSettingsSubscription;


        /// <summary>
        /// All three arguments are required. Handlers are registered last because they write into
        /// the subjects created just before them.
        /// </summary>
        public ConnectedNirSpectrometer(
            HardwareInfo hardwareInfo,
            HardwareCapabilities hardwareCapabilities, IHardwareHandler hardwareHandler)
        {
            Preconditions.ThrowIfNull(hardwareInfo, nameof(hardwareInfo));
            Preconditions.ThrowIfNull(hardwareCapabilities, nameof(hardwareCapabilities));
            Preconditions.ThrowIfNull(hardwareHandler, nameof(hardwareHandler));

            _hardwareHandler = hardwareHandler;
            HardwareInfo = hardwareInfo;
            // The connection time is the local time at construction.
            ConnectionInfo = new ConnectionInfo(hardwareInfo.ConnectionType, DateTimeOffset.Now);
            HardwareCapabilities = hardwareCapabilities;

            _status = new TerminalStateSubject<SpectrometerStatus>(SpectrometerStatus.NotInitialized,
                SpectrometerStatus.Disconnected);
            // These placeholder values stand until Initialize or the hardware streams supply real
            // ones.
            _batteryStatus = new StateSubject<BatteryStatus>(Models.Spectrometer.Status.BatteryStatus.NoBattery);
            _calibrationStatus = new StateSubject<CalibrationStatus>(Models.Spectrometer.Status.CalibrationStatus.NotCalibrated);
            _hardwareStatus = new StateSubject<HardwareStatus>(Models.Hardware.HardwareStatus.Unknown);
            _hardwareSettings = new StateSubject<HardwareSettings>(Models.Hardware.HardwareSettings.Unknown);

            RegisterEventHandlers();
        }

        /// <summary>
        /// Every handler attached here has a matching removal in DeregisterEventHandlers.
        /// </summary>
        private void RegisterEventHandlers()
        {
            _hardwareHandler.ButtonPressed += HardwareHandler_ButtonPressed;
            _hardwareHandler.ErrorReceived += HardwareHandler_ErrorReceived;
            _hardwareHandler.Disconnected += HardwareHandler_Disconnected;
            _hardwareHandler.CalibrationRequested += HardwareHandler_CalibrationRequested;

            _hardwareStatusSubscription = _hardwareHandler.HardwareStatus.Subscribe(OnNextHardwareStatus);
            _hardwareSettingsSubscription = _hardwareHandler.HardwareSettings.Subscribe(OnNextHardwareSettings);
        }

        /// <summary>
        /// The null-conditional disposal means a missing subscription is skipped without error.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            _hardwareHandler.ButtonPressed -= HardwareHandler_ButtonPressed;
            _hardwareHandler.ErrorReceived -= HardwareHandler_ErrorReceived;
            _hardwareHandler.Disconnected -= HardwareHandler_Disconnected;
            _hardwareHandler.CalibrationRequested -= HardwareHandler_CalibrationRequested;

            _hardwareStatusSubscription?.Dispose();
            _hardwareSettingsSubscription?.Dispose();
        }

        private void HardwareHandler_ButtonPressed(object sender, EventArgs e)
        {
            // Presses are forwarded only while Ready; presses during measuring, calibrating,
            // cooldown or firmware updates are dropped.
            if (Status.Value == SpectrometerStatus.Ready)
            {
                ButtonPressed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void HardwareHandler_ErrorReceived(object sender, HardwareErrorEventArgs e)
        {
            ErrorOccurred?.Invoke(this, e);
        }

        /// <summary>
        /// The order matters. Disconnected is set under the lock so later CheckAndSetStatus calls
        /// throw. The handlers are then removed so no further device callbacks arrive. Subscribers
        /// of Disconnected are notified, and finally the streams are completed.
        /// </summary>
        private void HardwareHandler_Disconnected(object sender, EventArgs e)
        {
            lock (_statusLock)
            {
                _status.SetValue(SpectrometerStatus.Disconnected);
            }

            DeregisterEventHandlers();

            Disconnected?.Invoke(this, EventArgs.Empty);

            _status.Complete();
            _batteryStatus.Complete();
            _calibrationStatus.Complete();
            _hardwareStatus.Complete();
        }

        private void HardwareHandler_CalibrationRequested(object sender, EventArgs e)
        {
            // A device calibration request drops the spectrometer back to NotCalibrated, for
            // example Ready becomes NotCalibrated. It is ignored when the status is already
            // NotCalibrated, or when setup has not finished (NotInitialized,
            // FirmwareUpdateRequired).
            if (Status.Value != SpectrometerStatus.NotCalibrated &&
                Status.Value != SpectrometerStatus.NotInitialized &&
                Status.Value != SpectrometerStatus.FirmwareUpdateRequired)
            {
                _status.SetValue(SpectrometerStatus.NotCalibrated);

                SetCalibrationStatusToNotCalibrated();
            }
        }

        private void SetCalibrationStatusToNotCalibrated()
        {
            // A value is emitted only when the current calibration counts as calibrated, so
            // observers see no repeated NotCalibrated values.
            if (CalibrationStatus != null && CalibrationStatus.Value.IsCalibrated)
            {
                _calibrationStatus.SetValue(Models.Spectrometer.Status.CalibrationStatus.NotCalibrated);
            }
        }

        /// <summary>
        /// Receives every hardware status update. The update is mirrored into the hardware status,
        /// and the battery status is derived only for devices that report a battery.
        /// </summary>
        private void OnNextHardwareStatus(HardwareStatus hardwareStatus)
        {
            _hardwareStatus.SetValue(hardwareStatus);

            if (HardwareInfo.HasBattery)
            {
                _batteryStatus.SetValue(Models.Spectrometer.Status.BatteryStatus.FromHardwareStatus(hardwareStatus));
            }

            // Cooldown is entered after a measurement that left the hardware not ready. The first
            // update reporting IsReady returns the spectrometer to Ready.
            if (Status.Value == SpectrometerStatus.Cooldown && hardwareStatus.IsReady)
            {
                _status.SetValue(SpectrometerStatus.Ready);
            }
        }

        private void OnNextHardwareSettings(HardwareSettings hardwareSettings)
        {
            _hardwareSettings.SetValue(hardwareSettings);
        }

        public override event EventHandler ButtonPressed;
        public override event EventHandler<HardwareErrorEventArgs> ErrorOccurred;
        public override event EventHandler Disconnected;

        #region Properties

        public override HardwareInfo HardwareInfo { get; protected set; }
        public override HardwareCapabilities HardwareCapabilities { get; protected set; }
        public override ConnectionInfo ConnectionInfo { get; protected set; }
        /// <summary>
        /// Callers get a read-only view; only this class changes the value.
        /// </summary>
        public override IObservableState<SpectrometerStatus> Status => _status.AsObservableState();

        /// <summary>
        /// User actions are allowed only in NotCalibrated and Ready, the two idle states.
        /// </summary>
        public override bool CanPerformAction =>
            Status.Value == SpectrometerStatus.NotCalibrated || Status.Value == SpectrometerStatus.Ready;
        public override IObservableState<BatteryStatus> BatteryStatus => _batteryStatus.AsObservableState();
        public override IObservableState<CalibrationStatus> CalibrationStatus => _calibrationStatus.AsObservableState();
        public override IObservableState<HardwareStatus> HardwareStatus => _hardwareStatus.AsObservableState();
        public override IObservableState<HardwareSettings> HardwareSettings => _hardwareSettings.AsObservableState();

        #endregion


        #region Methods

        /// <summary>
        /// Moves NotInitialized to Initializing, then to FirmwareUpdateRequired or NotCalibrated;
        /// on failure the exception propagates.
        /// </summary>
        public override async Task Initialize()
        {
            // A call in any other status throws before the device is touched.
            CheckAndSetStatus(SpectrometerStatus.Initializing, SpectrometerStatus.NotInitialized);

            try
            {
                var initializationResult = await _hardwareHandler.InitializeDevice();

                // HardwareInfo is replaced by what the handler reports after initialization, which
                // also changes equality and hash, since both are based on HardwareInfo.
                HardwareInfo = _hardwareHandler.HardwareInfo;
                // Here the battery status is set without checking HasBattery, unlike in
                // OnNextHardwareStatus.
                _batteryStatus.SetValue(Models.Spectrometer.Status.BatteryStatus.FromHardwareStatus(_hardwareHandler.HardwareStatus.Value));
                _hardwareStatus.SetValue(_hardwareHandler.HardwareStatus.Value);
                _hardwareSettings.SetValue(_hardwareHandler.HardwareSettings.Value);

                // A device needing new firmware waits in FirmwareUpdateRequired. Otherwise it
                // still has to be calibrated before it can measure.
                _status.SetValue(initializationResult.FirmwareUpdateRequired
                    ? SpectrometerStatus.FirmwareUpdateRequired
                    : SpectrometerStatus.NotCalibrated);
            }
            catch (Exception)
            {
                // A failed initialization returns to NotInitialized so it can be retried, unless
                // the device disconnected meanwhile.
                lock (_statusLock)
                {
                    if (Status.Value == SpectrometerStatus.Initializing)
                    {
                        _status.SetValue(SpectrometerStatus.NotInitialized);
                    }
                }

                // The original exception reaches the caller after the status rollback.
                throw;
            }
        }

        public override async Task RequestSettingsChange(HardwareSettingsChangeRequest changeRequest)
        {
            await _hardwareHandler.RequestSettingsChange(changeRequest);
        }

        public override IObservable<FirmwareUpdateProgress> UpdateFirmware(Firmware.Firmware firmware)
        {
            // Captured before the status changes so a failed update can restore it; for example, a
            // failure started from Ready returns to Ready.
            var previousStatus = Status.Value;

            // This check runs immediately when UpdateFirmware is called, while the update itself
            // runs only when the returned observable is subscribed. Each subscription starts its
            // own update.
            CheckAndSetStatus(SpectrometerStatus.UpdatingFirmware, SpectrometerStatus.FirmwareUpdateRequired,
                SpectrometerStatus.NotCalibrated, SpectrometerStatus.Ready);

            return System.Reactive.Linq.Observable.Create<FirmwareUpdateProgress>(async observer =>
            {
                _status.SetValue(SpectrometerStatus.UpdatingFirmware);

                // Forwards the handler's progress reports to this subscriber only, for as long as
                // the update runs.
                EventHandler<FirmwareUpdateProceededEventArgs> eventHandler =
                    (sender, e) => { observer.OnNext(e.Progress); };

                try
                {
                    _hardwareHandler.FirmwareUpdateProceeded += eventHandler;
                    await _hardwareHandler.UpdateFirmwareAsync(firmware.Binary);
                    observer.OnCompleted();

                    // After a successful update the device must be calibrated again, so the status
                    // becomes NotCalibrated.
                    _status.SetValue(SpectrometerStatus.NotCalibrated);
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    _status.SetValue(previousStatus);
                }
                finally
                {
                    // Detaches the progress handler on success and on failure, so later progress
                    // events do not reach a finished observer.
                    _hardwareHandler.FirmwareUpdateProceeded -= eventHandler;
                }
            });
        }

        public override async Task<MeasurementResult> Measure()
        {
            // Measuring is allowed only from Ready.
            CheckAndSetStatus(SpectrometerStatus.Measuring, SpectrometerStatus.Ready);

            try
            {
                var result = await _hardwareHandler.PerformMeasurement();

                // If the hardware is not ready right after measuring, the status becomes Cooldown,
                // and OnNextHardwareStatus later restores Ready.
                _status.SetValue(_hardwareHandler.HardwareStatus.Value.IsReady
                    ? SpectrometerStatus.Ready
                    : SpectrometerStatus.Cooldown);

                return result;
            }
            catch (Exception)
            {
                // A failed measurement returns to Ready and rethrows, so the caller sees the error
                // and can measure again.
                _status.SetValue(SpectrometerStatus.Ready);

                throw;
            }
        }

        /// <summary>
        /// Allowed from NotCalibrated or Ready. The calibration status is cleared up front, and the
        /// caller drives the returned calibrator.
        /// </summary>
        public override ICalibrator TriggerCalibration()
        {
            CheckAndSetStatus(SpectrometerStatus.Calibrating, SpectrometerStatus.NotCalibrated, SpectrometerStatus.Ready);
            SetCalibrationStatusToNotCalibrated();

            var calibrator = new Calibrator(this, _hardwareHandler);

            // One array shared by the three handlers below, so whichever terminal calibrator
            // status arrives first disposes all three subscriptions.
            IDisposable[] subscriptions = new IDisposable[3];

            subscriptions[0] = calibrator.Status.Where(status => status == CalibratorStatus.Finished).Subscribe(status =>
            {
                var calibrationData = calibrator.CalibrationData;

                // A finished but unsuccessful calibration leaves the spectrometer NotCalibrated;
                // only a successful one makes it Ready.
                _status.SetValue(calibrationData.IsSuccessfulCalibration
                    ? SpectrometerStatus.Ready
                    : SpectrometerStatus.NotCalibrated);


                // The new calibration status carries a callback that pushes its later changes back
                // into the calibration status stream.
                _calibrationStatus.SetValue(new CalibrationStatus(calibrationData,
                    calibrationStatus => _calibrationStatus.SetValue(calibrationStatus)));

                subscriptions.ForEach(subscription => subscription.Dispose());
            });
            subscriptions[1] = calibrator.Status.Where(status => status == CalibratorStatus.Canceled)
                .Subscribe(status =>
                {
                    // A canceled calibration needs a new one, so the status becomes NotCalibrated
                    // whatever it was before.
                    _status.SetValue(SpectrometerStatus.NotCalibrated);

                    subscriptions.ForEach(subscription => subscription.Dispose());
                });
            // On a calibrator disconnect only the subscriptions are disposed;
            // HardwareHandler_Disconnected sets the status.
            subscriptions[2] = calibrator.Status.Where(status => status == CalibratorStatus.Disconnected).Subscribe(
                status => { subscriptions.ForEach(subscription => subscription.Dispose()); });

            return calibrator;
        }

        /// <summary>
        /// Checks and sets under one lock. For example, Measure while Calibrating throws a
        /// SpectrometerStatusException naming Measuring as the target and Ready as the only
        /// permitted status.
        /// </summary>
        private void CheckAndSetStatus(SpectrometerStatus targetStatus,
            params SpectrometerStatus[] permittedStatuses)
        {
            lock (_statusLock)
            {
                // Checked first, so a disconnected spectrometer always raises
                // SpectrometerDisconnectedException rather than a status mismatch.
                if (Status.Value == SpectrometerStatus.Disconnected)
                {
                    throw new SpectrometerDisconnectedException();
                }

                if (permittedStatuses.Any(status => status == Status.Value))
                {
                    _status.SetValue(targetStatus);
                    return;
                }

                throw new SpectrometerStatusException(
                    new SpectrometerStatusMismatch(targetStatus, permittedStatuses));
            }
        }

        /// <summary>
        /// Sets no status itself; the switch to Disconnected happens only when the handler raises
        /// its Disconnected event.
        /// </summary>
        public override void Disconnect()
        {
            _hardwareHandler.Dispose();
        }

        #endregion
    }
}
