/*
 * Drives the results screen for the current use case. It lists stored scorings, shows the latest
 * one, and starts a measurement from the action command or from the active spectrometer's hardware
 * button. Manager and helper events and observables feed properties whose setters refresh command
 * availability, and CanExecuteActionCommand combines all of them. The constructor takes a snapshot
 * of the current state and subscribes. InitializeAsync loads the scorings, OnResume and OnPause
 * gate the hardware button, and Terminate drops every subscription, including the one on the
 * active spectrometer.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.Metadata;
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
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.Bundle;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class UseCaseResultsViewModel : ViewModelBase
    {
        private readonly IBundleHelper _bundleHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IMeasurementHelper _measurementHelper;
        private readonly IMetadataManager _metadataManager;
        private readonly IUseCaseManager _useCaseManager;

        /// <summary>
        /// Set only by OnResume and OnPause. It starts false, so hardware button presses are
        /// ignored until the first OnResume.
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// The Rx subscriptions are held here so DeregisterEventHandlers can dispose them.
        /// _statusSubscription belongs to the current active spectrometer and is replaced whenever
        /// the spectrometer changes.
        /// </summary>
        private IDisposable _sampleSubscription;
        private IDisposable _predefinedMetadataItemsSubscription;
        private IDisposable _useCaseLoadingSubscription;
        private IDisposable _statusSubscription;

        private UseCase _useCase;
        private DisplayTemplate _displayTemplate;

        private string _sampleIdentifier;
        /// <summary>
        /// Starts false and changes only when the predefined metadata observable emits. Until then
        /// the action command stays disabled.
        /// </summary>
        private bool _arePredefinedMetadataValid;

        private ConnectedSpectrometer _activeSpectrometer;
        private bool _isSpectrometerActionPossible;
        /// <summary>
        /// Cleared when a measurement starts. It is set back to true when a measurement fails, when
        /// any bundle creation finishes, or while a multi-measurement process reports it is not
        /// finished.
        /// </summary>
        private bool _isSpectrometerActionAllowed;

        private bool _isCheckingCompatibility;
        private bool _isUseCaseCompatible;

        private bool _isLoadingScorings;
        private bool _isDeletingScorings;
        private BundleCollection _scorings;
        private NirsBundle _latestScoring;

        private int _multiMeasurementCount;

        public UseCaseResultsViewModel(
            IBundleHelper bundleHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IMeasurementHelper measurementHelper,
            IMetadataManager metadataManager,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager,
            IUserAppSettingsManager userAppSettingsManager) : base(navigationService, threadService)
        {
            _bundleHelper = bundleHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _measurementHelper = measurementHelper;
            _metadataManager = metadataManager;
            _useCaseManager = useCaseManager;

            // The popup settings are read once here, so later changes to the settings manager are
            // not seen by this instance.
            ShouldCloseOnClickOutside = userAppSettingsManager.ShouldClickOutside;
            ShouldCloseAfterTime = userAppSettingsManager.ShouldCloseAfterTime;
            TimeAfterPopUpCloses = userAppSettingsManager.TimeAfterPopUpCloses;

            // CurrentUseCase.Value is dereferenced directly, so a use case must already be current
            // when this view model is constructed.
            Title = _useCaseManager.CurrentUseCase.Value.ShortName;
            _useCase = _useCaseManager.CurrentUseCase.Value;
            _displayTemplate = _useCaseManager.GetDisplayTemplate(_useCase);

            // With no current sample, the identifier stays null.
            _sampleIdentifier = _metadataManager.CurrentSample.Value?.Identifier;

            _activeSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;
            // With no active spectrometer, actions count as not possible.
            _isSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
            _isSpectrometerActionAllowed = true;

            // This is a snapshot only. OnNextUseCaseLoadingEvent recomputes it when use case
            // loading finishes.
            _isUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(_useCase);

            NavigateToInformationCommand = new AppCommand(async () =>
                await ExecuteNavigateToInformationCommand());

            NavigateToSpectrometerSelectionCommand = new AppCommand(async () =>
                await ExecuteNavigateToSpectrometerSelectionCommand());

            NavigateToMetadataCommand = new AppCommand(async () =>
                await ExecuteNavigateToMetadataCommand());

            NavigateToDetailsCommand = new AppCommand<NirsBundle>(async n =>
                await ExecuteNavigateToDetailsCommand(n));

            // Load, delete and action each supply a can-execute check, and those checks are driven
            // by the flag properties below.
            LoadScoringsCommand = new AppCommand(async () =>
                    await ExecuteLoadScoringsCommand(),
                CanExecuteLoadScoringsCommand);

            DeleteScoringCommand = new AppCommand<NirsBundle>(async n =>
                    await ExecuteDeleteScoringCommand(n),
                CanExecuteDeleteScoringCommand);

            ActionCommand = new AppCommand(async () =>
                    await ExecuteActionCommand(),
                CanExecuteActionCommand);

            // Runs after every command is assigned. A handler that fires during subscription calls
            // RefreshCommands, which collects the command properties once, so they must exist by
            // then.
            RegisterEventHandlers();
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }

        #region Event Handling

        private void RegisterEventHandlers()
        {
            _sampleSubscription = _metadataManager.CurrentSample.Subscribe(OnNextSample);
            _predefinedMetadataItemsSubscription = _metadataManager.CurrentPredefinedMetadataItems.Subscribe(OnNextPredefinedMetadataItems);
            _connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseLoadingSubscription = _useCaseManager.UseCaseLoadingEvent.Subscribe(OnNextUseCaseLoadingEvent);

            _measurementHelper.MeasurementStarted += MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed += MeasurementHelper_MeasurementFailed;
            _measurementHelper.MultiMeasurementProcessProceeded += MeasurementHelper_MultiMeasurementProcessProceeded;
            _measurementHelper.MultiMeasurementProcessReset += MeasurementHelper_MultiMeasurementProcessReset;

            _bundleHelper.BundlesLoadingFinished += BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished += BundleHelper_BundleCreationFinished;
        }

        /// <summary>
        /// Detaches everything RegisterEventHandlers attached, disposing the Rx subscriptions and
        /// removing the plain event handlers.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            _sampleSubscription.Dispose();
            _predefinedMetadataItemsSubscription.Dispose();
            _connectedSpectrometerManager.ActiveSpectrometerChanged -= ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseLoadingSubscription.Dispose();

            _measurementHelper.MeasurementStarted -= MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed -= MeasurementHelper_MeasurementFailed;
            _measurementHelper.MultiMeasurementProcessProceeded -= MeasurementHelper_MultiMeasurementProcessProceeded;
            _measurementHelper.MultiMeasurementProcessReset -= MeasurementHelper_MultiMeasurementProcessReset;

            _bundleHelper.BundlesLoadingFinished -= BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished -= BundleHelper_BundleCreationFinished;
        }

        private void OnNextSample(Sample sample)
        {
            SampleIdentifier = sample?.Identifier;
        }

        private void OnNextPredefinedMetadataItems(IPredefinedMetadataItems predefinedMetadataItems)
        {
            ArePredefinedMetadataValid = predefinedMetadataItems?.AreAllValid ?? true;
        }

        private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            // The old spectrometer is detached through the field before that field is replaced.
            // This releases the old button handler and status subscription, and then the new
            // spectrometer is attached.
            DeregisterSpectrometerEventHandlers(_activeSpectrometer);
            ActiveSpectrometer = e.ActiveSpectrometer;
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
            // Recomputed for the new spectrometer. A null spectrometer gives false.
            IsSpectrometerActionPossible = ActiveSpectrometer?.CanPerformAction ?? false;
        }

        /// <summary>
        /// Started blocks the action command through IsCheckingCompatibility. Finished recomputes
        /// compatibility for UseCase. Any other event kind is ignored.
        /// </summary>
        private void OnNextUseCaseLoadingEvent(IUseCaseManager.UseCaseLoading useCaseLoadingEvent)
        {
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
            IsSpectrometerActionAllowed = false;
        }

        private void MeasurementHelper_MeasurementFailed(object sender, EventArgs e)
        {
            IsSpectrometerActionAllowed = true;
        }

        private void MeasurementHelper_MultiMeasurementProcessProceeded(object sender, MultiMeasurementProcessEventArgs e)
        {
            // While a multi-measurement process is unfinished, actions stay allowed so the next
            // measurement can start. Once Finished is true, actions stay blocked until
            // BundleCreationFinished re-enables them.
            MultiMeasurementCount = e.MultiMeasurementProcess.MeasurementCount;
            IsSpectrometerActionAllowed = !e.MultiMeasurementProcess.Finished;
        }

        private void MeasurementHelper_MultiMeasurementProcessReset(object sender, EventArgs e)
        {
            MultiMeasurementCount = 0;
        }

        private void BundleHelper_BundlesLoadingFinished(object sender, BundlesEventArgs e)
        {
            // Collections for other use cases are ignored. A matching collection replaces Scorings
            // as a whole.
            if (e.Bundles.UseCase.IdentityEquals(UseCase))
            {
                Scorings = e.Bundles;
            }
        }

        private void BundleHelper_BundleCreationFinished(object sender, BundleEventArgs e)
        {
            // Re-enabled before the filter below, so failed creations and bundles for other use
            // cases also end the measurement lock.
            IsSpectrometerActionAllowed = true;

            if (!e.Success || !e.Bundle.BelongsToUseCase(UseCase))
            {
                return;
            }

            LatestScoring = e.Bundle;
        }

        #endregion Event Handling

        #region Spectrometer

        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ButtonPressed += ConnectedSpectrometer_ButtonPressed;

                // On every status emission, CanPerformAction is re-read from the current
                // _activeSpectrometer field rather than from the spectrometer that raised the
                // emission.
                _statusSubscription = connectedSpectrometer.Status.Subscribe((SpectrometerStatus status) =>
                    IsSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false);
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
        /// Declared async void because it is an event handler, so the raiser cannot await the
        /// measurement it starts.
        /// </summary>
        private async void ConnectedSpectrometer_ButtonPressed(object sender, EventArgs e)
        {
            await HandleButtonPress();
        }

        private async Task HandleButtonPress()
        {
            // A hardware press counts only while the page is active and the same conditions that
            // enable the on-screen action command hold.
            if (_isActive && CanExecuteActionCommand())
            {
                await ExecuteActionCommand();
            }
        }

        #endregion Spectrometer

        #region App Lifecycle & Initialization

        public override async Task InitializeAsync(object navigationData)
        {
            // Waits 100 ms before the initial scoring load.
            await Task.Delay(100);

            // Calls the execute method directly, so CanExecuteLoadScoringsCommand is not checked
            // for this first load.
            await ExecuteLoadScoringsCommand();
        }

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
            // Uses the current ActiveSpectrometer so that its button handler and status
            // subscription are released.
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);
        }

        #endregion App Lifecycle & Initialization

        #region Properties

        public UseCase UseCase
        {
            get => _useCase;
            set => SetProperty(ref _useCase, value);
        }

        public DisplayTemplate DisplayTemplate
        {
            get => _displayTemplate;
            set => SetProperty(ref _displayTemplate, value);
        }

        public string SampleIdentifier
        {
            get => _sampleIdentifier;
            set => SetProperty(ref _sampleIdentifier, value);
        }

        public bool ArePredefinedMetadataValid
        {
            get => _arePredefinedMetadataValid;
            // Setters that feed can-execute checks use SetPropertyAndRefreshCommands. Display-only
            // properties such as Scorings and LatestScoring use plain SetProperty.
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

        public bool IsLoadingScorings
        {
            get => _isLoadingScorings;
            set => SetPropertyAndRefreshCommands(ref _isLoadingScorings, value);
        }

        public bool IsDeletingScorings
        {
            get => _isDeletingScorings;
            set => SetPropertyAndRefreshCommands(ref _isDeletingScorings, value);
        }

        public BundleCollection Scorings
        {
            get => _scorings;
            set => SetProperty(ref _scorings, value);
        }

        public NirsBundle LatestScoring
        {
            get => _latestScoring;
            set => SetProperty(ref _latestScoring, value);
        }

        public int MultiMeasurementCount
        {
            get => _multiMeasurementCount;
            set => SetProperty(ref _multiMeasurementCount, value);
        }

        public bool ShouldCloseOnClickOutside { get; }
        public bool ShouldCloseAfterTime { get; }
        public TimeSpan TimeAfterPopUpCloses { get; }

        #endregion Properties

        #region Commands

        public IAppCommand NavigateToInformationCommand { get; }

        private Task ExecuteNavigateToInformationCommand()
        {
            return _navigationService.NavigateTo<UseCaseInformationViewModel>();
        }

        public IAppCommand NavigateToSpectrometerSelectionCommand { get; }

        private Task ExecuteNavigateToSpectrometerSelectionCommand()
        {
            return _navigationService.NavigateTo<SpectrometerSelectionViewModel>();
        }

        public IAppCommand NavigateToMetadataCommand { get; }

        private Task ExecuteNavigateToMetadataCommand()
        {
            return _navigationService.NavigateTo<UseCaseMetadataViewModel>();
        }

        public IAppCommand NavigateToDetailsCommand { get; }

        private async Task ExecuteNavigateToDetailsCommand(NirsBundle bundle)
        {
            // A null bundle does nothing. Otherwise the bundle is stored as the helper's
            // SelectedBundle before navigation begins.
            if (bundle != null)
            {
                _bundleHelper.SelectedBundle = bundle;
                await _navigationService.NavigateTo<UseCaseDetailsViewModel>();
            }
        }

        public IAppCommand LoadScoringsCommand { get; }

        private async Task ExecuteLoadScoringsCommand()
        {
            // The flag disables load, delete and action while the load runs. Scorings is not
            // filled from this call but by BundleHelper_BundlesLoadingFinished.
            IsLoadingScorings = true;
            await _bundleHelper.LoadBundles(UseCase);
            IsLoadingScorings = false;
        }

        private bool CanExecuteLoadScoringsCommand()
        {
            return IsSpectrometerActionAllowed && !IsLoadingScorings && !IsDeletingScorings;
        }

        public IAppCommand DeleteScoringCommand { get; }

        private async Task ExecuteDeleteScoringCommand(NirsBundle scoring)
        {
            IsDeletingScorings = true;
            // Deletes the single given scoring by wrapping it in a one-element array.
            await _bundleHelper.DeleteBundles(UseCase, new[] { scoring });
            IsDeletingScorings = false;
        }

        private bool CanExecuteDeleteScoringCommand(NirsBundle scoring)
        {
            // Uses the same three conditions as CanExecuteLoadScoringsCommand.
            return IsSpectrometerActionAllowed && !IsLoadingScorings && !IsDeletingScorings;
        }

        public override IAppCommand ActionCommand { get; }

        private async Task ExecuteActionCommand()
        {
            // With no spectrometer the action does nothing, which covers a button press that races
            // with a spectrometer switch.
            if (ActiveSpectrometer is null)
            {
                return;
            }

            // A calibrated spectrometer starts a measurement. Otherwise the calibration page opens
            // with the active spectrometer passed as navigation data.
            if (ActiveSpectrometer.CalibrationStatus.Value.IsCalibrated)
            {
                await _measurementHelper.StartMeasurement();
            }
            else
            {
                await _navigationService.NavigateTo<CalibrationViewModel>(_activeSpectrometer);
            }
        }

        private bool CanExecuteActionCommand()
        {
            // All eight conditions must hold. For example, during a measurement
            // IsSpectrometerActionAllowed is false, which disables both this command and the
            // hardware button until creation finishes or fails.
            return ActiveSpectrometer != null &&
                   IsSpectrometerActionPossible &&
                   IsSpectrometerActionAllowed &&
                   !IsCheckingCompatibility &&
                   IsUseCaseCompatible &&
                   !IsLoadingScorings &&
                   !IsDeletingScorings &&
                   ArePredefinedMetadataValid;
        }

        #endregion Commands
    }
}
