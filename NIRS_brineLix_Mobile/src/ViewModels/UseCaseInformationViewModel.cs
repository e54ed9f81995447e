/*
 * Drives the use-case information screen. It shows the current use case and its scorings, and
 * decides when the action command may run; that command measures, or opens calibration first.
 * Readiness is built from several flags. Subscriptions to the metadata, use-case, measurement and
 * bundle helpers feed them, as do the active spectrometer's button and status streams, and
 * CanExecuteActionCommand combines them all. The constructor seeds each flag from the managers'
 * current values and then registers handlers, which Terminate releases. Hardware button presses
 * reach the same action path, but only while the screen is resumed.
 */
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.Bundle;
using NIRS_brineLix_App.UX.Events.Measurement;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.Measurement;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.Bundle;
using System;
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class UseCaseInformationViewModel : ViewModelBase
    {
        private readonly IBundleHelper _bundleHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IMeasurementHelper _measurementHelper;
        private readonly IMetadataManager _metadataManager;
        private readonly IUseCaseManager _useCaseManager;

        /// <summary>
        /// True between OnResume and OnPause. It gates hardware button presses, so a press while
        /// the screen is paused does nothing.
        /// </summary>
        private bool _isActive;
        private IDisposable _predefinedMetadataItemsSubscription;
        private IDisposable _useCaseLoadingSubscription;
        /// <summary>
        /// Holds the status subscription of whichever spectrometer is currently registered. Only
        /// one is kept, so the previous one has to be disposed before another is registered.
        /// </summary>
        private IDisposable _statusSubscription;

        #region View properties

        private UseCase _useCase;
        private bool _arePredefinedMetadataValid;
        private ConnectedSpectrometer _activeSpectrometer;
        private bool _isSpectrometerActionPossible;
        private bool _isCheckingCompatibility;
        private bool _isUseCaseCompatible;
        private bool _isSpectrometerActionAllowed;
        private BundleCollection _scorings;

        #endregion

        public UseCaseInformationViewModel(
            IBundleHelper bundleHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IMeasurementHelper measurementHelper,
            IMetadataManager metadataManager,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager
        ) : base(navigationService, threadService)
        {
            _bundleHelper = bundleHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _measurementHelper = measurementHelper;
            _metadataManager = metadataManager;
            _useCaseManager = useCaseManager;

            // Fields are assigned directly here instead of through the bindable setters, so no
            // change notifications or command refreshes fire during construction.
            Title = _useCaseManager.CurrentUseCase.Value.ShortName;
            _useCase = _useCaseManager.CurrentUseCase.Value;

            _activeSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;
            // No active spectrometer means no action is possible.
            _isSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
            // Starts as allowed; the measurement and bundle handlers below toggle it while a
            // measurement runs.
            _isSpectrometerActionAllowed = true;
            _isUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(_useCase);
            _scorings = _bundleHelper.CurrentBundles;

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            ActionCommand = new AppCommand(async () => await ExecuteActionCommand(), CanExecuteActionCommand);

            RegisterEventHandlers();
            // The active spectrometer may be null when none is connected; then nothing is
            // attached.
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }

        private void RegisterEventHandlers()
        {
            _predefinedMetadataItemsSubscription = _metadataManager.CurrentPredefinedMetadataItems.Subscribe(OnNextPredefinedMetadataItems);
            _connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseLoadingSubscription = _useCaseManager.UseCaseLoadingEvent.Subscribe(OnNextUseCaseLoadingEvent);
            _measurementHelper.MeasurementStarted += MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed += MeasurementHelper_MeasurementFailed;
            _measurementHelper.MultiMeasurementProcessProceeded += MeasurementHelper_MultiMeasurementProcessProceeded;
            _bundleHelper.BundlesLoadingFinished += BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished += BundleHelper_BundleCreationFinished;
        }

        private void DeregisterEventHandlers()
        {
            _predefinedMetadataItemsSubscription.Dispose();
            _connectedSpectrometerManager.ActiveSpectrometerChanged -= ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseLoadingSubscription.Dispose();
            _measurementHelper.MeasurementStarted -= MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed -= MeasurementHelper_MeasurementFailed;
            _measurementHelper.MultiMeasurementProcessProceeded -= MeasurementHelper_MultiMeasurementProcessProceeded;
            _bundleHelper.BundlesLoadingFinished -= BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished -= BundleHelper_BundleCreationFinished;
        }

        private void OnNextPredefinedMetadataItems(NIRS_brineLix_App.UX.Models.Metadata.Predefined.IPredefinedMetadataItems predefinedMetadataItems)
        {
            // A null item set counts as valid, so a use case without predefined metadata does not
            // block the action.
            ArePredefinedMetadataValid = predefinedMetadataItems?.AreAllValid ?? true;
        }

        private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            // Detach from the old spectrometer before the field is replaced.
            // DeregisterSpectrometerEventHandlers needs the old instance and disposes the single
            // _statusSubscription. Reversing the order would leave the old button handler attached
            // and overwrite its subscription unreleased.
            DeregisterSpectrometerEventHandlers(_activeSpectrometer);
            ActiveSpectrometer = e.ActiveSpectrometer;
            RegisterSpectrometerEventHandlers(_activeSpectrometer);

            IsSpectrometerActionPossible = ActiveSpectrometer?.CanPerformAction ?? false;
        }

        private void OnNextUseCaseLoadingEvent(IUseCaseManager.UseCaseLoading useCaseLoadingEvent)
        {
            // Started blocks the action while compatibility is unknown. Finished re-evaluates
            // compatibility for the shown UseCase. Any other event type leaves the flags
            // unchanged.
            switch (useCaseLoadingEvent)
            {
                case IUseCaseManager.UseCaseLoading.Started _:
                    IsCheckingCompatibility = true;
                    break;

                case IUseCaseManager.UseCaseLoading.Finished _:
                    IsCheckingCompatibility = false;
                    IsUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(UseCase);
                    break;
            }
        }

        private void MeasurementHelper_MeasurementStarted(object sender, EventArgs e)
        {
            // Blocks further actions once a measurement starts. A failure, a finished
            // multi-measurement process or a finished bundle creation re-enables them.
            IsSpectrometerActionAllowed = false;
        }

        private void MeasurementHelper_MeasurementFailed(object sender, EventArgs e)
        {
            IsSpectrometerActionAllowed = true;
        }

        private void MeasurementHelper_MultiMeasurementProcessProceeded(object sender, MultiMeasurementProcessEventArgs e)
        {
            // For a multi-measurement run, for example step 2 of 3, this stays false until the
            // process reports Finished, then becomes true.
            IsSpectrometerActionAllowed = !e.MultiMeasurementProcess.Finished;
        }

        private void BundleHelper_BundlesLoadingFinished(object sender, BundlesEventArgs e)
        {
            // Bundles loaded for another use case are ignored, so the scorings list stays tied to
            // this screen's use case.
            if (e.Bundles.UseCase.IdentityEquals(UseCase))
            {
                Scorings = e.Bundles;
            }
        }

        private void BundleHelper_BundleCreationFinished(object sender, BundleEventArgs e)
        {
            IsSpectrometerActionAllowed = true;
        }

        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ButtonPressed += ConnectedSpectrometer_ButtonPressed;
                // Each status emission recomputes whether an action is possible. It reads
                // _activeSpectrometer rather than the parameter, so it reflects whatever the
                // change handler last stored.
                _statusSubscription = connectedSpectrometer.Status.Subscribe((SpectrometerStatus status) =>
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
                _statusSubscription.Dispose();
            }
        }

        /// <summary>
        /// Event handlers cannot return a Task, so this handler is async void and awaits the shared
        /// button path.
        /// </summary>
        private async void ConnectedSpectrometer_ButtonPressed(object sender, EventArgs e)
        {
            await HandleButtonPress();
        }

        private async Task HandleButtonPress()
        {
            // Applies the same check as the on-screen command plus the active flag, so a button
            // press cannot start an action the screen would not offer.
            if (_isActive && CanExecuteActionCommand())
            {
                await ExecuteActionCommand();
            }
        }

        #region Life cycle methods

        public override void OnResume()
        {
            _isActive = true;
        }

        public override void OnPause()
        {
            _isActive = false;
        }

        public override void Terminate()
        {
            DeregisterEventHandlers();
            // When no spectrometer is active this does nothing, since the deregister method checks
            // for null.
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);
        }

        #endregion

        #region Bindable properties

        public UseCase UseCase
        {
            get => _useCase;
            set => SetProperty(ref _useCase, value);
        }

        /// <summary>
        /// Properties read by CanExecuteActionCommand are set through
        /// SetPropertyAndRefreshCommands; UseCase and Scorings, which that check does not read, use
        /// SetProperty.
        /// </summary>
        public bool ArePredefinedMetadataValid
        {
            get => _arePredefinedMetadataValid;
            set => SetPropertyAndRefreshCommands(ref _arePredefinedMetadataValid, value);
        }

        public ConnectedSpectrometer ActiveSpectrometer
        {
            get => _activeSpectrometer;
            set => SetPropertyAndRefreshCommands(ref _activeSpectrometer, value);
        }

        public bool IsSpectrometerActionPossible
        {
            get => _isSpectrometerActionPossible;
            set => SetPropertyAndRefreshCommands(ref _isSpectrometerActionPossible, value);
        }

        public bool IsSpectrometerActionAllowed
        {
            get => _isSpectrometerActionAllowed;
            set => SetPropertyAndRefreshCommands(ref _isSpectrometerActionAllowed, value);
        }

        public bool IsCheckingCompatibility
        {
            get => _isCheckingCompatibility;
            set => SetPropertyAndRefreshCommands(ref _isCheckingCompatibility, value);
        }

        public bool IsUseCaseCompatible
        {
            get => _isUseCaseCompatible;
            set => SetPropertyAndRefreshCommands(ref _isUseCaseCompatible, value);
        }

        public BundleCollection Scorings
        {
            get => _scorings;
            set => SetProperty(ref _scorings, value);
        }

        #endregion

        #region Commands

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        public override IAppCommand ActionCommand { get; }

        private async Task ExecuteActionCommand()
        {
            // With no spectrometer the command does nothing. With an uncalibrated one it navigates
            // to calibration for that spectrometer instead of measuring.
            if (ActiveSpectrometer != null)
            {
                if (ActiveSpectrometer.CalibrationStatus.Value.IsCalibrated)
                {
                    await _measurementHelper.StartMeasurement();
                }
                else
                {
                    await _navigationService.NavigateTo<CalibrationViewModel>(_activeSpectrometer);
                }
            }
        }

        private bool CanExecuteActionCommand()
        {
            // All six conditions must hold: a spectrometer is present and able to act, no
            // measurement is in progress, the compatibility check has finished with a compatible
            // result, and the predefined metadata are valid.
            return ActiveSpectrometer != null && IsSpectrometerActionPossible && IsSpectrometerActionAllowed && !IsCheckingCompatibility && IsUseCaseCompatible && ArePredefinedMetadataValid;
        }

        #endregion
    }
}
