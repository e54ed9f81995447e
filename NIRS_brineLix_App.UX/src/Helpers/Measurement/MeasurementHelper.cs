/*
 * Coordinates spectrometer measurements for the UI: single measurements, repeated
 * auto-measurements run by an automation executor, and their grouping into a multi-measurement
 * process that is bundled once it finishes. The constructor captures the active spectrometer and
 * the current use case. It then listens for changes to either, and to the spectrometer's
 * calibration status, rebuilding the process on each change. Each measurement flows from the
 * spectrometer into the process and raises MeasurementFinished, and then the process is checked
 * for completion. A finished process is handed to the bundle helper while a successor takes its
 * place, and events report each stage to listeners.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Exceptions.Spectrometer;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Settings.UserAppSettings.SettingsIdentifier;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Automation;
using NIRS_brineLix_App.Services.DeviceDisplay;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.Measurement;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.DevicePlatform;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.Measurement;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Measurement
{

    public class MeasurementHelper : IMeasurementHelper
    {
        readonly IAutomationService _automationService;
        readonly IBundleHelper _bundleHelper;
        readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        readonly IDeviceDisplay _deviceDisplay;
        readonly IDevicePlatformHelper _devicePlatformHelper;
        readonly IExceptionHelper _exceptionHelper;
        readonly IMainThread _mainThread;
        readonly IUseCaseManager _useCaseManager;
        readonly IUserAppSettingsManager _userAppSettingsManager;
        readonly IUserInteractionService _userInteractionService;

        /// <summary>
        /// Only the active-spectrometer change handler takes this lock, so unsubscribing from the
        /// old device, swapping the field and subscribing to the new one happen as a single step.
        /// </summary>
        readonly object _activeSpectrometerChangeLock = new object();

        /// <summary>
        /// Subscription to the active spectrometer's calibration status; it is disposed when that
        /// spectrometer is replaced, so the previous device no longer resets the process.
        /// </summary>
        IDisposable? _calibrationStatusSubscription;

        ConnectedSpectrometer? _activeSpectrometer;
        NIRS_brineLix_App.Models.UseCase.UseCase? _useCase;
        /// <summary>
        /// Null when there is no active spectrometer or the manager has no current use case;
        /// otherwise it collects results for the current spectrometer and use case.
        /// </summary>
        MultiMeasurementProcess? _multiMeasurementProcess;
        /// <summary>
        /// Set only while an auto-measurement runs; both start methods refuse to run while it is
        /// set, and StopAutoMeasurement clears it.
        /// </summary>
        IAutomationExecutor? _autoMeasurementExecutor;

        public MeasurementHelper(IAutomationService automationService,
                                 IBundleHelper bundleHelper,
                                 IConnectedSpectrometerManager connectedSpectrometerManager,
                                 IDeviceDisplay deviceDisplay,
                                 IDevicePlatformHelper devicePlatformHelper,
                                 IExceptionHelper exceptionHelper,
                                 IMainThread mainThread,
                                 IUseCaseManager useCaseManager,
                                 IUserAppSettingsManager userAppSettingsManager,
                                 IUserInteractionService userInteractionService)
        {
            _automationService = automationService;
            _bundleHelper = bundleHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _deviceDisplay = deviceDisplay;
            _devicePlatformHelper = devicePlatformHelper;
            _exceptionHelper = exceptionHelper;
            _mainThread = mainThread;
            _useCaseManager = useCaseManager;
            _userAppSettingsManager = userAppSettingsManager;
            _userInteractionService = userInteractionService;

            // Both values are read before ResetMultiMeasurementProcess, which needs them to build
            // the first process, and the calibration subscription is attached to the spectrometer
            // captured here.
            _activeSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;
            _useCase = _useCaseManager.CurrentUseCase.Value;

            ResetMultiMeasurementProcess();
            RegisterEventHandlers();
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }

        void RegisterEventHandlers()
        {
            _connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseManager.CurrentUseCase.Subscribe(OnNextUseCase);
        }

        void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            lock (_activeSpectrometerChangeLock)
            {
                // Auto-measurement stops first so the executor does not keep measuring while the
                // spectrometer is being replaced.
                StopAutoMeasurement();

                DeregisterSpectrometerEventHandlers(_activeSpectrometer);

                _activeSpectrometer = e.ActiveSpectrometer;

                RegisterSpectrometerEventHandlers(_activeSpectrometer);

                // A process is bound to one spectrometer, so a new one is built, or the field is
                // cleared when the new spectrometer is null.
                ResetMultiMeasurementProcess();
            }
        }

        void OnNextUseCase(NIRS_brineLix_App.Models.UseCase.UseCase useCase)
        {
            // Switching use case restarts the process, so results gathered under different use
            // cases are never combined.
            _useCase = useCase;
            ResetMultiMeasurementProcess();
        }

        void ResetMultiMeasurementProcess()
        {
            // When there is no spectrometer or no current use case the process is cleared and no
            // reset event is raised; otherwise a fresh process replaces the old one and listeners
            // are told.
            if (_activeSpectrometer == null || _useCaseManager.CurrentUseCase.Value == null)
            {
                _multiMeasurementProcess = null;
                return;
            }

            _multiMeasurementProcess = new MultiMeasurementProcess(_activeSpectrometer, _useCase);
            MultiMeasurementProcessReset?.Invoke(this, EventArgs.Empty);
        }

        void RegisterSpectrometerEventHandlers(ConnectedSpectrometer? connectedSpectrometer)
        {
            if (connectedSpectrometer == null)
            {
                return;
            }

            // Any calibration status emission, whatever its value, stops auto-measurement and
            // discards the process in progress, so results taken under different calibration
            // states are not combined.
            _calibrationStatusSubscription = connectedSpectrometer.CalibrationStatus.Subscribe(calibrationStatus =>
            {
                StopAutoMeasurement();
                ResetMultiMeasurementProcess();
            });
        }

        void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer? connectedSpectrometer)
        {
            if (connectedSpectrometer == null)
            {
                return;
            }

            _calibrationStatusSubscription.Dispose();
        }

        public event EventHandler? MeasurementStarted;
        public event EventHandler<MeasurementFinishedEventArgs>? MeasurementFinished;
        public event EventHandler? MeasurementFailed;
        public event EventHandler MultiMeasurementProcessReset;
        public event EventHandler<MultiMeasurementProcessEventArgs>? MultiMeasurementProcessProceeded;
        public event EventHandler<MultiMeasurementProcessEventArgs>? MultiMeasurementProcessFinished;
        public event EventHandler? AutoMeasurementStarted;
        public event EventHandler? AutoMeasurementStopped;

        public async Task StartMeasurement()
        {
            await CheckAndRequestLocationPermission();

            // While an auto-measurement runs, a manual measurement is refused and the user only
            // sees a message.
            if (_autoMeasurementExecutor != null)
            {
                await _userInteractionService.ShowMessage(
                    new Message(AppResources.AutoMeasurementRunningTitle,
                                AppResources.AutoMeasurementRunningBody),
                    UserOption.Continue);
                return;
            }

            try
            {
                await PerformMeasurement();
            }
            catch (HardwareException ex)
            when (ex.Error.Instruction.ShouldRetryAutomatically())
            {
                _exceptionHelper.LogException(ex, nameof(StartMeasurement));
                 await StartMeasurement();
            }
            catch (System.Exception ex)
            {
                MeasurementFailed?.Invoke(this, EventArgs.Empty);
                await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(StartMeasurement));
            }
        }

        private async Task PerformMeasurement()
        {
            // Does nothing when no spectrometer is active; this parameterless overload is also the
            // action that the automation executor repeats.
            if (_activeSpectrometer is ConnectedSpectrometer spectrometer)
            {
                await PerformMeasurement(spectrometer);
            }
        }

        public async Task StartAutoMeasurement(AutoMeasurementSettings autoMeasurementSettings)
        {
            await CheckAndRequestLocationPermission();

            if (_autoMeasurementExecutor != null)
            {
                await _userInteractionService.ShowMessage(
                    new Message(AppResources.AutoMeasurementRunningTitle,
                                AppResources.AutoMeasurementRunningBody),
                    UserOption.Continue);
                return;
            }

            // The screen is kept on, via the main thread, for as long as the executor exists;
            // StopAutoMeasurement switches it back off.
            await _mainThread.InvokeOnMainThreadAsync(() => _deviceDisplay.SetKeepScreenOn(true));
            
            // The executor receives the measurement action, the error handler below and
            // StopAutoMeasurement as its stop callback, with its timing converted from the
            // auto-measurement settings.
            _autoMeasurementExecutor = _automationService
                .StartExecutor(PerformMeasurement, HandleAutoMeasurementException, StopAutoMeasurement, autoMeasurementSettings.ToAutomationSettings());

            AutoMeasurementStarted?.Invoke(this, EventArgs.Empty);
        }

        async Task<bool> CheckAndRequestLocationPermission()
        {
            // Returns true without asking when geolocation is disabled in the user settings;
            // otherwise it returns the result of the platform permission check run on the main
            // thread.
            if (!_userAppSettingsManager.IsGeolocatorActive)
            {
                return true;
            }
            
            return await _mainThread.InvokeOnMainThreadAsync(() => _devicePlatformHelper.CheckPermissionsForLocationAccessAndRequestIfNotYetGranted());
        }

        /// <summary>
        /// Stops the auto-measurement. Can be called repeatedly and maybe even when no auto-measurement
        /// is in progress.
        /// </summary>
        public void StopAutoMeasurement()
        {
            // This early return makes repeated calls harmless, and the field is cleared after
            // disposal so a later start can create a new executor.
            if (_autoMeasurementExecutor == null)
            {
                return;
            }

            _deviceDisplay.SetKeepScreenOn(false);

            _autoMeasurementExecutor.Dispose();
            _autoMeasurementExecutor = null;

            AutoMeasurementStopped?.Invoke(this, EventArgs.Empty);
        }

        async Task PerformMeasurement(ConnectedSpectrometer connectedSpectrometer)
        {
            // If Measure throws, nothing is added to the process and MeasurementFinished is not
            // raised; the exception reaches StartMeasurement's handlers or the executor's error
            // callback.
            MeasurementStarted?.Invoke(this, EventArgs.Empty);

            var measurementResult = await connectedSpectrometer.Measure();
            _multiMeasurementProcess.Add(measurementResult);

            MeasurementFinished?.Invoke(
                this,
                new MeasurementFinishedEventArgs(measurementResult));

            await EvaluateIfMultiMeasurementProcessHasFinished();
        }

        async Task EvaluateIfMultiMeasurementProcessHasFinished()
        {
            // Proceeded is raised after every measurement, even when that measurement completes
            // the process.
            MultiMeasurementProcessProceeded?.Invoke(
                this,
                new MultiMeasurementProcessEventArgs(_multiMeasurementProcess));

            if (_multiMeasurementProcess.Finished)
            {
                var finishedMultiMeasurementProcess = _multiMeasurementProcess;

                // The successor is installed before the Finished event and bundling, so listeners
                // and any later measurement already work on the new process while the finished one
                // is bundled.
                _multiMeasurementProcess = _multiMeasurementProcess.CreateNewProcess();

                MultiMeasurementProcessFinished?.Invoke(
                    this,
                    new MultiMeasurementProcessEventArgs(finishedMultiMeasurementProcess));

                await _bundleHelper.CreateBundle(finishedMultiMeasurementProcess);
            }
        }

        private async Task HandleAutoMeasurementException(System.Exception ex)
        {
            // Errors whose instruction says to retry or wait are reported and logged, but the
            // executor keeps running; every other error stops auto-measurement before the failure
            // is reported and shown.
            if (ex is HardwareException hardwareException
                && hardwareException.Error.Instruction.ShouldRetryOrWait())
            {
                MeasurementFailed?.Invoke(this, EventArgs.Empty);
                _exceptionHelper.LogException(ex, nameof(StartAutoMeasurement));
            }
            else
            {
                StopAutoMeasurement();
                MeasurementFailed?.Invoke(this, EventArgs.Empty);
                await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(StartAutoMeasurement));
            }
        }
    }
}
