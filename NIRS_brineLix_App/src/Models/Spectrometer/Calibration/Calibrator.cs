using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Exceptions.Spectrometer;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Observable;

namespace NIRS_brineLix_App.Models.Spectrometer.Calibration
{
    /// <summary>
    /// Walks the device through a fixed queue of calibration steps. Status moves from Ready to
    /// Running, then to Ready or Cooldown after each step, then WaitingForData, SettingResult and
    /// Finished. Finished, Canceled and Disconnected end the status stream.
    /// </summary>
    public class Calibrator : ICalibrator
    {
        private readonly IHardwareHandler _hardwareHandler;
        private readonly object _statusLock = new object();
        private readonly TerminalStateSubject<CalibratorStatus> _status;
        private readonly Queue<CalibrationStep> _remainingCalibrationSteps;
        private IDisposable _hardwareStatusSubscription;

        /// <summary>
        /// Constructor for a calibrator, which is a model that performs calibration of the spectrometer.
        /// Creating an instance of this class automatically reads the calibration process from the
        /// <paramref name="hardwareHandler"/> to determine its calibration steps.
        /// </summary>
        /// <param name="connectedSpectrometer">The connected spectrometer instance</param>
        /// <param name="hardwareHandler">The hardware handler to be used to communicate with the hardware</param>
        public Calibrator(ConnectedSpectrometer connectedSpectrometer, IHardwareHandler hardwareHandler)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(hardwareHandler, nameof(hardwareHandler));

            ConnectedSpectrometer = connectedSpectrometer;
            _hardwareHandler = hardwareHandler;

            var calibrationProcess = _hardwareHandler.GetCalibrationProcess();
            // Steps are dequeued from this queue as they complete, and CurrentStep is always its
            // head.
            _remainingCalibrationSteps = calibrationProcess.CalibrationSteps;
            // Read once at construction, so it keeps the full count while the queue shrinks.
            TotalSteps = calibrationProcess.TotalSteps;

            _status = new TerminalStateSubject<CalibratorStatus>(
                value: CalibratorStatus.Ready,
                terminalValues: new[]
                {
                    CalibratorStatus.Finished,
                    CalibratorStatus.Canceled,
                    CalibratorStatus.Disconnected
                });

            RegisterEventListeners();
        }

        /// <summary>
        /// Gets the connected spectrometer being calibrated
        /// </summary>
        public ConnectedSpectrometer ConnectedSpectrometer { get; }

        #region Events

        /// <inheritdoc/>
        public event EventHandler ButtonPressed;

        /// <inheritdoc/>
        public event EventHandler Disconnected;

        #endregion

        public IObservableState<CalibratorStatus> Status => _status.AsObservableState();

        /// <summary>
        /// Null once the queue is empty, and also when the process supplied no queue at all.
        /// </summary>
        public CalibrationStep CurrentStep => _remainingCalibrationSteps?.Count > 0
            ? _remainingCalibrationSteps.Peek()
            : null;

        public int TotalSteps { get; private set; }

        public CalibrationData CalibrationData { get; private set; }

        private void RegisterEventListeners()
        {
            // Disconnections events
            _hardwareHandler.Disconnected += HardwareHandler_Disconnected;
            _hardwareHandler.ButtonPressed += HardwareHandler_ButtonPressed;
            _hardwareStatusSubscription = _hardwareHandler.HardwareStatus.Subscribe(OnNextHardwareStatus);
        }

        private void DeregisterEventListeners()
        {
            _hardwareHandler.Disconnected -= HardwareHandler_Disconnected;
            _hardwareHandler.ButtonPressed -= HardwareHandler_ButtonPressed;
            _hardwareStatusSubscription?.Dispose();
        }

        private void HardwareHandler_Disconnected(object sender, EventArgs e)
        {
            // Set under the lock so that a concurrent CheckAndSetStatus sees Disconnected and
            // throws instead of overwriting it.
            lock (_statusLock)
            {
                _status.SetValue(CalibratorStatus.Disconnected);
            }
            // Listeners are removed before the event is raised, so no further button or hardware
            // status callbacks arrive. The stream is completed last, so subscribers observe
            // Disconnected before completion.
            DeregisterEventListeners();
            Disconnected?.Invoke(this, EventArgs.Empty);
            _status.Complete();
        }

        private void HardwareHandler_ButtonPressed(object sender, EventArgs e)
        {
            // Only handle button pressed while the calibrator is ready
            if (Status.Value == CalibratorStatus.Ready)
            {
                ButtonPressed?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnNextHardwareStatus(HardwareStatus hardwareStatus)
        {
            // transition from cooldown to ready when critical conditions are fulfilled
            if (Status.Value == CalibratorStatus.Cooldown && hardwareStatus.IsReady)
            {
                _status.SetValue(CalibratorStatus.Ready);
            }
        }

        /// <summary>
        /// Proceed with the calibration. The outcome of the step is returned as a snapshot.
        /// Once all calibration steps are finished, the <see cref="Status" /> is updated to
        /// <see cref="CalibratorStatus.WaitingForData" />.
        /// </summary>
        /// <exception cref="CalibratorNoStepsRemainingException">
        /// Thrown if all calibration steps have been taken and
        /// there is no calibration step ready to be processed.
        /// </exception>
        /// <exception cref="CalibratorStatusException">
        /// Thrown when the calibration status is in an invalid state for the method call.
        /// </exception>
        /// <exception cref="CommunicationException">
        /// Thrown when the communication was lost during the calibration step.
        /// </exception>
        /// <exception cref="ProtocolException">
        /// Thrown when something goes *very* wrong during calibration (unexpected bytes received, oversized packets).
        /// </exception>
        public async Task<CalibrationStepResult> ProceedCalibration()
        {
            if (CurrentStep == null)
                throw new CalibratorNoStepsRemainingException();

            // A scanning step needs the device out of cool-down. A step without a scan may also
            // start while cooling down.
            if (CurrentStep.ScanRequired)
            {
                CheckAndSetStatus(
                    targetStatus: CalibratorStatus.Running,
                    permittedStatuses: CalibratorStatus.Ready);
            }
            else
            {
                CheckAndSetStatus(
                    targetStatus: CalibratorStatus.Running,
                    CalibratorStatus.Ready, CalibratorStatus.Cooldown);
            }

            try
            {
                var result = await _hardwareHandler.PerformCalibrationStep(CurrentStep.Identifier);

                // A finishing result leaves the last step queued, so CurrentStep stays non-null
                // after WaitingForData.
                if (!result.CalibrationFinished)
                {
                    _remainingCalibrationSteps.Dequeue();
                }

                // Reads the hardware state right after the step. If it is not ready, the status
                // becomes Cooldown until OnNextHardwareStatus reports IsReady.
                var afterStatus = _hardwareHandler.HardwareStatus.Value.IsReady
                    ? CalibratorStatus.Ready
                    : CalibratorStatus.Cooldown;

                _status.SetValue(result.CalibrationFinished ? CalibratorStatus.WaitingForData : afterStatus);

                return result;
            }
            catch
            {
                // The step is not dequeued on failure, so the next call retries the same step from
                // Ready.
                _status.SetValue(CalibratorStatus.Ready);
                throw;
            }
        }

        /// <summary>
        /// Cancel the calibration process. The status is set to
        /// <see cref="CalibratorStatus.Canceled" />.
        /// </summary>
        /// <exception cref="CalibratorStatusException">
        /// Thrown when the calibration status is in an invalid state for the method call.
        /// </exception>
        public void CancelCalibrationProcess()
        {
            // Not allowed while Running, so a step in progress cannot be canceled.
            CheckAndSetStatus(
                targetStatus: CalibratorStatus.Canceled,
                CalibratorStatus.Ready, CalibratorStatus.Cooldown, CalibratorStatus.WaitingForData
            );
            DeregisterEventListeners();
            _status.Complete();
        }

        /// <summary>
        /// Set the calibration result data acquired from an external source.
        /// </summary>
        /// <exception cref="CalibratorStatusException">
        /// Thrown when the calibration status is in an invalid state for the method call.
        /// </exception>
        public void SetCalibrationData(CalibrationData calibrationData)
        {
            Preconditions.ThrowIfNull(calibrationData, nameof(calibrationData));
            // SettingResult makes a second concurrent call fail the status check before the data
            // is assigned.
            CheckAndSetStatus(
                targetStatus: CalibratorStatus.SettingResult,
                CalibratorStatus.WaitingForData);
            CalibrationData = calibrationData;

            lock (_statusLock)
            {
                _status.SetValue(CalibratorStatus.Finished);
            }
            DeregisterEventListeners();
            _status.Complete();
        }

        private void CheckAndSetStatus(CalibratorStatus targetStatus, params CalibratorStatus[] permittedStatuses)
        {
            // Note that the spectrometer is not supposed to be disconnected when the status is checked,
            // but calibration results will forcefully set the status.
            // Avoid doing that when the spectrometer is disconnected.
            lock (_statusLock)
            {
                // Disconnected is checked first and always wins over the permitted list. The check
                // and the set happen atomically under the lock.
                if (Status.Value == CalibratorStatus.Disconnected)
                    throw new SpectrometerDisconnectedException();

                if (permittedStatuses.Any(status => status == Status.Value))
                {
                    _status.SetValue(targetStatus);
                    return;
                }

                // otherwise, throw an exception...
                throw new CalibratorStatusException(
                    new CalibratorStatusMismatch(targetStatus, permittedStatuses));
            }
        }
    }
}
