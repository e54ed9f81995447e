/*
 * Drives the measurement screen. A measurement can start from the on-screen command or from the
 * spectrometer's own button, and both paths pass through the same guard. That guard combines two
 * flags. One says whether the active spectrometer can act and is refreshed from its status stream
 * and on active spectrometer changes. The other says whether a measurement may start; it is
 * cleared when one starts and restored on failure or while a multi-measurement process is
 * unfinished. When the bundle helper reports a finished bundle the screen navigates back. Handlers
 * on the helpers and on the current spectrometer are attached in the constructor and removed
 * through Terminate.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.Bundle;
using NIRS_brineLix_App.UX.Events.Measurement;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.Measurement;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class MeasurementViewModel : ViewModelBase
    {
        private readonly IBundleHelper _bundleHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IMeasurementHelper _measurementHelper;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserInteractionService _userInteractionService;

        /// <summary>
        /// Holds the status subscription of the spectrometer currently registered. Only one is
        /// kept, so the old spectrometer must be deregistered before a new one is registered.
        /// </summary>
        private System.IDisposable _statusSubscription;

        public MeasurementViewModel(
            IBundleHelper bundleHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IMeasurementHelper measurementHelper,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager,
            IUserInteractionService userInteractionService) : base(navigationService, threadService)
        {
            _bundleHelper = bundleHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _measurementHelper = measurementHelper;
            _useCaseManager = useCaseManager;
            _userInteractionService = userInteractionService;

            // Captured once; this class does not refresh it when the manager's current use case
            // changes later.
            _useCase = _useCaseManager.CurrentUseCase.Value;

            _activeSpectrometer = connectedSpectrometerManager.ActiveSpectrometer;
            // With no active spectrometer this is false, which blocks measuring from the start.
            _isSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;

            // Starts true, so initially only the spectrometer state can block a measurement.
            _isSpectrometerActionAllowed = true;

            StartMeasurementCommand = new AppCommand(async () => { await ExecuteStartMeasurementCommand(); });
            NavigateBackCommand = new AppCommand(async () => { await ExecuteNavigateBackCommand(); });

            RegisterEventHandlers();
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }


        private ConnectedSpectrometer _activeSpectrometer;
        public ConnectedSpectrometer ActiveSpectrometer
        {
            get => _activeSpectrometer;
            set => SetPropertyAndRefreshCommands(ref _activeSpectrometer, value);
        }

        private int _multiMeasurementCount;
        public int MultiMeasurementCount
        {
            get => _multiMeasurementCount;
            set => SetProperty(ref _multiMeasurementCount, value);
        }

        private UseCase _useCase;
        public UseCase UseCase
        {
            get => _useCase;
            set => SetProperty(ref _useCase, value);
        }

        /// <summary>
        /// Reads the backing fields directly and is blocked when either is false. Example: the
        /// spectrometer can act (possible true) but a measurement has just started (allowed false),
        /// so this is true and starting is refused.
        /// </summary>
        public bool IsMeasureButtonBlocked => !_isSpectrometerActionPossible || !_isSpectrometerActionAllowed;

        private bool _isSpectrometerActionPossible;

        public bool IsSpectrometerActionPossible
        {
            get => !_isSpectrometerActionPossible;
            set => SetPropertyAndRefreshCommands(ref _isSpectrometerActionPossible, value);
        }

        private bool _isSpectrometerActionAllowed;

        public bool IsSpectrometerActionAllowed
        {
            get => !_isSpectrometerActionAllowed;
            set => SetPropertyAndRefreshCommands(ref _isSpectrometerActionAllowed, value);
        }

        public IAppCommand StartMeasurementCommand { get; }
        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        private async Task ExecuteStartMeasurementCommand()
        {
            // The guard is checked inside the method because the hardware button handler calls it
            // directly, bypassing any UI binding.
            if (IsMeasureButtonBlocked)
            {
                return;
            }

            var spectrometer = ActiveSpectrometer;
            if (spectrometer == null)
            {
                Message message = new Message("No Spectrometer connected", "Please restart the app, connect and calibrate the spectrometer");
                await _userInteractionService.ShowMessage(message, UserOption.Continue);
                return;
            }

            // Only a calibrated spectrometer starts a measurement; StartMeasurement takes no
            // arguments, so the spectrometer checked here is not passed to it.
            if (spectrometer.CalibrationStatus.Value.IsCalibrated)
            {
                await _measurementHelper.StartMeasurement();
            }
            else
            {
                Message message = new Message("Spectrometer not calibrated", "Please restart the app, connect and calibrate the spectrometer");
                await _userInteractionService.ShowMessage(message, UserOption.Continue);
            }
        }

        /// <summary>
        /// Routes the spectrometer's hardware button into the same guarded path as the on-screen
        /// command, so a press while blocked does nothing.
        /// </summary>
        private async void ConnectedSpectrometer_ButtonPressed(object sender, System.EventArgs e)
        {
            await ExecuteStartMeasurementCommand();
        }

        private async void BundleHelper_BundleCreationFinished(object sender, BundleEventArgs e)
        {
            // A finished bundle ends this screen by navigating back.
            await _navigationService.NavigateBack();
        }

        private void MeasurementHelper_MultiMeasurementProcessProceeded(object sender, MultiMeasurementProcessEventArgs e)
        {
            // While the multi-measurement process is unfinished, the next measurement is allowed
            // again; once it finishes, starting stays blocked. Example: a process reporting
            // MeasurementCount 2 and Finished false sets the count to 2 and re-enables starting,
            // provided the spectrometer can act.
            IsSpectrometerActionAllowed = !e.MultiMeasurementProcess.Finished;
            MultiMeasurementCount = e.MultiMeasurementProcess.MeasurementCount;
        }

        private void MeasurementHelper_MultiMeasurementProcessReset(object sender, System.EventArgs e)
        {
            // Reset only clears the counter; the allowed flag keeps its value.
            MultiMeasurementCount = 0;
        }

        private void RegisterEventHandlers()
        {
            _bundleHelper.BundleCreationFinished += BundleHelper_BundleCreationFinished;
            _measurementHelper.MeasurementStarted += MeasurementHelper_MeasurementStarted;
            _measurementHelper.MultiMeasurementProcessProceeded += MeasurementHelper_MultiMeasurementProcessProceeded;
            _measurementHelper.MultiMeasurementProcessReset += MeasurementHelper_MultiMeasurementProcessReset;
            _measurementHelper.MeasurementFailed += MeasurementHelper_MeasurementFailed;
            _connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
        }

        private void DeregisterEventHandlers()
        {
            _bundleHelper.BundleCreationFinished -= BundleHelper_BundleCreationFinished;
            _measurementHelper.MeasurementStarted -= MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed -= MeasurementHelper_MeasurementFailed;
            _measurementHelper.MultiMeasurementProcessProceeded -= MeasurementHelper_MultiMeasurementProcessProceeded;
            _measurementHelper.MultiMeasurementProcessReset -= MeasurementHelper_MultiMeasurementProcessReset;
            _connectedSpectrometerManager.ActiveSpectrometerChanged -= ConnectedSpectrometerManager_ActiveSpectrometerChanged;
        }

        /// <summary>
        /// Order matters: handlers are removed from the old spectrometer while _activeSpectrometer
        /// still points to it, then the field is replaced and the new one registered. The possible
        /// flag is then recomputed for the new device directly rather than waiting for its status
        /// stream.
        /// </summary>
        private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            DeregisterSpectrometerEventHandlers(_activeSpectrometer);
            ActiveSpectrometer = e.ActiveSpectrometer;
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
            IsSpectrometerActionPossible = ActiveSpectrometer?.CanPerformAction ?? false;
        }

        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ButtonPressed += ConnectedSpectrometer_ButtonPressed;
                // Each status change recomputes the possible flag from the current active
                // spectrometer rather than from the emitted status value.
                _statusSubscription = connectedSpectrometer.Status.Subscribe(status =>
                    {
                        IsSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
                    });
            }
        }

        private void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ButtonPressed -= ConnectedSpectrometer_ButtonPressed;
                // Disposes the single stored subscription, which belongs to the spectrometer last
                // registered.
                _statusSubscription.Dispose();
            }
        }

        private void MeasurementHelper_MeasurementStarted(object sender, System.EventArgs e)
        {
            // Blocks further starts while a measurement runs; in this class only MeasurementFailed
            // and multi-measurement progress set the flag back to true.
            IsSpectrometerActionAllowed = false;
        }

        private void MeasurementHelper_MeasurementFailed(object sender, System.EventArgs e)
        {
            IsSpectrometerActionAllowed = true;
        }

        /// <summary>
        /// Removes the helper handlers, then those on the current spectrometer, so neither keeps
        /// invoking this view model afterwards.
        /// </summary>
        public override void Terminate()
        {
            DeregisterEventHandlers();
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);
        }
    }
}
