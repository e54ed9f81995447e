/*
 * Runs a spectrometer calibration step by step and reports progress to listeners through events.
 * The constructor obtains the calibrator and subscribes to its disconnect and button events. A
 * button press advances only while the calibrator is Ready, and steps that need no scan advance on
 * their own. When the calibrator reports completion, a data-storage step adds the user's
 * calibration reference and the app identity, evaluates the data and stores it on the calibrator.
 * Errors are routed by the hardware error's handling instruction to an automatic retry, a manual
 * retry with a dialog, or a full failure. Disconnect, completion, failure and cancel all
 * unsubscribe from the calibrator.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Exceptions.Spectrometer;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.UX.Events.Calibration;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Exception;

namespace NIRS_brineLix_App.UX.Helpers.Calibration
{
    public class CalibrationHandler : ICalibrationHandler
    {
        private readonly IAppRegistrator _appRegistrator;
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;
        private readonly ICalibrationService _calibrationService;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ILoggingService _loggingService;

        public CalibrationHandler(ConnectedSpectrometer connectedSpectrometer,
                                  IAppRegistrator appRegistrator,
                                  ICalibrationReferenceHelper calibrationReferenceHelper,
                                  ICalibrationService calibrationService,
                                  IExceptionHelper exceptionHelper,
                                  ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(appRegistrator, "appRegistrator");
            Preconditions.ThrowIfNull(connectedSpectrometer, "connectedSpectrometer");
            Preconditions.ThrowIfNull(calibrationReferenceHelper, "calibrationReferenceHelper");
            Preconditions.ThrowIfNull(calibrationService, "calibrationService");
            Preconditions.ThrowIfNull(exceptionHelper, "exceptionHelper");
            Preconditions.ThrowIfNull(loggingService, "loggingService");

            _appRegistrator = appRegistrator;
            _calibrationReferenceHelper = calibrationReferenceHelper;
            _calibrationService = calibrationService;
            _exceptionHelper = exceptionHelper;
            _loggingService = loggingService;

            // The calibrator is obtained once here from the connected spectrometer and kept for
            // the handler's whole life.
            Calibrator = connectedSpectrometer.TriggerCalibration();

            // Two steps beyond the calibrator's own are counted; for example, a calibrator with 5
            // steps gives TotalSteps 7. The data-storage and success steps built later take
            // Calibrator.TotalSteps as their input.
            TotalSteps = Calibrator.TotalSteps + 2;
            RegisterEventHandlers();
        }


        private void RegisterEventHandlers()
        {
            Calibrator.Disconnected += Calibrator_Disconnected;
            Calibrator.ButtonPressed += Calibrator_ButtonPressed;
        }

        private void DeregisterEventHandlers()
        {
            Calibrator.Disconnected -= Calibrator_Disconnected;
            Calibrator.ButtonPressed -= Calibrator_ButtonPressed;
        }

        /// <summary>
        /// A disconnect is reported as a cancel without calling CancelCalibrationProcess, and no
        /// further button presses are handled afterwards.
        /// </summary>
        private void Calibrator_Disconnected(object sender, EventArgs e)
        {
            DeregisterEventHandlers();
            CalibrationCanceled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Being an event handler, this returns void. ProceedCalibration catches exceptions from
        /// the calibrator and the follow-up step itself.
        /// </summary>
        private async void Calibrator_ButtonPressed(object sender, EventArgs e)
        {
            await ProceedCalibrationIfCalibratorReady();
        }

        private async Task ProceedCalibrationIfCalibratorReady()
        {
            // Presses while the calibrator is in any status other than Ready are ignored.
            if (Calibrator.Status.Value == CalibratorStatus.Ready)
            {
                await ProceedCalibration();
            }
        }


        public event EventHandler<CalibrationProceededEventArgs> CalibrationProceeded;

        public event EventHandler<CalibrationProceededEventArgs> CalibrationSucceeded;

        public event EventHandler CalibrationFailed;

        public event EventHandler CalibrationCanceled;


        public ICalibrator Calibrator { get; }

        public int TotalSteps { get; }


        public Task StartCalibration()
        {
            return HandleNextCalibrationStep();
        }

        /// <summary>
        /// A step that needs a scan is only announced and then waits for a button press or a
        /// ProceedCalibration call. Any other step runs at once, which loops through
        /// ProceedCalibration until a scan step or the end is reached.
        /// </summary>
        private async Task HandleNextCalibrationStep()
        {
            if (Calibrator.CurrentStep.ScanRequired)
            {
                CalibrationProceeded?.Invoke(this, new CalibrationProceededEventArgs(Calibrator.CurrentStep));
            }
            else
            {
                await ProceedCalibration();
            }
        }

        public async Task ProceedCalibration()
        {
            try
            {
                // The current step is announced again in its passivated form before the awaited
                // calibrator work starts.
                var currentStepWithPassivatedFirstIndicator = Calibrator.CurrentStep.BuildPassivatedStep();
                CalibrationProceeded?.Invoke(this, new CalibrationProceededEventArgs(currentStepWithPassivatedFirstIndicator));

                var calibrationResult = await Calibrator.ProceedCalibration();
                // A finished result leads to the data-storage step; otherwise the next step is
                // handled, which may come back here.
                var nextTask = calibrationResult.CalibrationFinished ?
                    ExecuteDataStorageStep(calibrationResult.CalibrationData) :
                    HandleNextCalibrationStep();

                await nextTask;
            }
            catch (System.Exception ex)
            {
                // Errors from the calibrator call and from the chosen follow-up task both end up
                // here for classification.
                await HandleFailedCalibrationStep(ex);
            }
        }

        private async Task ExecuteDataStorageStep(CalibrationData calibrationData)
        {
            // Unsubscribing first means button presses during evaluation can no longer start
            // another calibration step.
            DeregisterEventHandlers();

            var dataStorageStep = CalibrationStep.BuildDataStorageStep(Calibrator.TotalSteps);
            CalibrationProceeded?.Invoke(this, new CalibrationProceededEventArgs(dataStorageStep));

            // A spectrometer-specific reference identifier takes precedence over the user's global
            // one.
            var calibrationReferenceIdentifier = _calibrationReferenceHelper.GetCalibrationReferenceIdentifierForUser(Calibrator.ConnectedSpectrometer);
            calibrationData.Enrich(calibrationReferenceIdentifier, _appRegistrator.AppIdentity);

            var enrichedCalibrationData = await EvaluateCalibrationData(calibrationData);

            // The data is stored on the calibrator whether or not it passed, before the success or
            // failure event is raised.
            Calibrator.SetCalibrationData(enrichedCalibrationData);

            if (enrichedCalibrationData.IsSuccessfulCalibration)
            {
                var successStep = CalibrationStep.BuildSuccessStep(Calibrator.TotalSteps);
                CalibrationSucceeded?.Invoke(this, new CalibrationProceededEventArgs(successStep));
            }
            else
            {
                CalibrationFailed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// If the service call throws, the error is shown and the unevaluated data is returned. The
        /// storage step then still stores that data and decides the outcome from its
        /// IsSuccessfulCalibration.
        /// </summary>
        private async Task<CalibrationData> EvaluateCalibrationData(CalibrationData calibrationData)
        {
            try
            {
                var evaluatedCalibrationData = await _calibrationService.EvaluateCalibrationData(calibrationData);
                if (calibrationData.Validity.Validity == NIRS_brineLix_App.Models.Validation.Validity.Invalid)
                {
                    _loggingService.LogWarning("Calibration sanity check failed",
                                               LogUtils.AppProperties.AddReasonedValidity(calibrationData.Validity),
                                               /*memberName*/ nameof(EvaluateCalibrationData));
                }

                return evaluatedCalibrationData;
            }
            catch (System.Exception ex)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(EvaluateCalibrationData));
                return calibrationData;
            }
        }
        
        private Task HandleFailedCalibrationStep(System.Exception ex)
        {
            switch (ex)
            {
                case HardwareException hardwareException:
                    // RetryAutomatically only logs, with no dialog, and calls ProceedCalibration
                    // again. This keeps repeating for as long as the calibrator fails with that
                    // instruction.
                    switch (hardwareException.Error.Instruction)
                    {
                        case ErrorHandlingInstruction.RetryAutomatically:
                            _exceptionHelper.LogException(ex, /*memberName*/ nameof(HandleFailedCalibrationStep));
                            return ProceedCalibration();

                        // Manual retry and waiting re-announce the current step so the user can
                        // start it again with the button. The event subscriptions stay in place
                        // for that.
                        case ErrorHandlingInstruction.RetryManually:
                        case ErrorHandlingInstruction.WaitForDeviceReady:
                            CalibrationProceeded?.Invoke(this, new CalibrationProceededEventArgs(Calibrator.CurrentStep));
                            return _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(HandleFailedCalibrationStep));
                    }
                    break;
            }

            // Non-hardware exceptions, and hardware errors with any other instruction, end the
            // calibration.
            return FailCalibration(ex);
        }

        private async Task FailCalibration(System.Exception ex)
        {
            DeregisterEventHandlers();

            try
            {
                // A disconnected spectrometer cannot be cancelled. That case is ignored so the
                // dialog and CalibrationFailed still follow.
                Calibrator.CancelCalibrationProcess();
            }
            catch (SpectrometerDisconnectedException)
            {
            }

            await _exceptionHelper.LogExceptionAndShowDialog(ex, /*memberName*/ nameof(FailCalibration));

            CalibrationFailed?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Unsubscribes first. CalibrationCanceled is raised only if CancelCalibrationProcess
        /// returns normally, so on a disconnected spectrometer this ends without any event.
        /// </summary>
        public void CancelCalibration()
        {
            DeregisterEventHandlers();

            try
            {
                Calibrator.CancelCalibrationProcess();

                CalibrationCanceled?.Invoke(this, EventArgs.Empty);
            }
            catch (SpectrometerDisconnectedException)
            {
            }
        }
    }
}
