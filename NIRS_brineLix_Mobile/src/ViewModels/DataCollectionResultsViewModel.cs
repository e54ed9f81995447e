/*
 * Backs a screen that lists the measurement bundles of the current use case, and lets the user
 * load, select, delete and record them with the active spectrometer. The constructor takes a
 * snapshot of the current use case, campaign, sample, spectrometer and settings, then subscribes
 * to manager and helper events. Each event handler only sets a bound property. Setters that go
 * through SetPropertyAndRefreshCommands re-evaluate the commands, so the events alone decide when
 * measuring, loading, deleting and auto acquisition are available. OnResume and OnPause decide
 * whether hardware button presses are acted on. Terminate undoes the subscriptions made in the
 * constructor and by the spectrometer registration.
 */
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.UX.Events.Bundle;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.Bundle;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Spectrum;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

using ConnectedSpectrometer = NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer;
using Campaign = NIRS_brineLix_App.Models.Metadata.Campaign;
using Sample = NIRS_brineLix_App.Models.Metadata.Sample;
using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
using SpectrometerStatus = NIRS_brineLix_App.Models.Spectrometer.Status.SpectrometerStatus;
using IBundleHelper = NIRS_brineLix_App.UX.Helpers.Bundle.IBundleHelper;
using IConnectedSpectrometerManager = NIRS_brineLix_App.UX.Helpers.Spectrometer.IConnectedSpectrometerManager;
using IMeasurementHelper = NIRS_brineLix_App.UX.Helpers.Measurement.IMeasurementHelper;
using IThreadService = NIRS_brineLix_App.Services.Thread.IThreadService;
using IUserInteractionService = NIRS_brineLix_App.UX.Services.UserInteraction.IUserInteractionService;
using NirsBundle = NIRS_brineLix_App.Models.Bundle.NirsBundle;
using UseCaseLoading = NIRS_brineLix_App.UX.Helpers.UseCase.IUseCaseManager.UseCaseLoading;

namespace NIRS_brineLix_Mobile.ViewModels {
    public class DataCollectionResultsViewModel : ViewModelBase {

        private readonly IBundleHelper _bundleHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IMeasurementHelper _measurementHelper;
        private readonly IMetadataManager _metadataManager;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserAppSettingsManager _userAppSettingsManager;

        /// <summary>
        /// Set by OnResume and cleared by OnPause. A hardware button press only starts a
        /// measurement while this is true.
        /// </summary>
        private bool _isActive;
        private IDisposable _useCaseLoadingSubscription;
        /// <summary>
        /// Holds a subscription only for the currently registered spectrometer. It is replaced on
        /// each registration and disposed on deregistration.
        /// </summary>
        private IDisposable _statusSubscription;

        private UseCase _useCase;
        private Campaign _campaign;
        private Sample _sample;
        private ConnectedSpectrometer _activeSpectrometer;
        /// <summary>
        /// Reflects whether the device itself can act, as reported by CanPerformAction. It is
        /// refreshed on each status change and whenever the active spectrometer changes.
        /// </summary>
        private bool _isSpectrometerActionPossible;
        /// <summary>
        /// Acts as a lock for the measurement flow. It goes false when a measurement starts or a
        /// multi-measurement finishes, and true again on failure or when bundle creation finishes.
        /// </summary>
        private bool _isSpectrometerActionAllowed;
        private bool _isCheckingCompatibility;
        private bool _isUseCaseCompatible;
        private bool _isLoadingMeasurements;
        private bool _isDeletingMeasurements;
        private BundleCollection _measurements;
        private ObservableCollection<object> _selectedMeasurements;
        private ObservableCollection<NirsBundle> _displayedMeasurements;
        private AbscissaInfo _abscissaInfo;
        /// <summary>
        /// Goes up by one for each successfully created bundle of this use case. Nothing in this
        /// class resets it.
        /// </summary>
        private int _newRecordsCount;
        private bool _isAutoAcquisitionEnabled;
        private bool _isAutoAcquisitionRunning;

        public DataCollectionResultsViewModel(
            IBundleHelper bundleHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IUserInteractionService userInteractionService,
            IMeasurementHelper measurementHelper,
            IMetadataManager metadataManager,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager,
            IUserAppSettingsManager userAppSettingsManager) : base(navigationService, threadService) {

            _bundleHelper = bundleHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _userInteractionService = userInteractionService;
            _measurementHelper = measurementHelper;
            _metadataManager = metadataManager;
            _useCaseManager = useCaseManager;
            _userAppSettingsManager = userAppSettingsManager;

            Title = _useCaseManager.CurrentUseCase.Value.ShortName;
            _useCase = _useCaseManager.CurrentUseCase.Value;
            _campaign = _metadataManager.CurrentCampaign.Value;
            _sample = _metadataManager.CurrentSample.Value;
            _activeSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;
            // With no active spectrometer this is false, which also keeps ActionCommand disabled.
            _isSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
            _isSpectrometerActionAllowed = true;
            _isUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(_useCase);
            _selectedMeasurements = new ObservableCollection<object>();
            // DeleteMeasurementsCommand depends on SelectedMeasurements.Count. In-place Add,
            // Remove and Clear do not pass through the property setter, so the command is
            // refreshed here on every collection change.
            _selectedMeasurements.CollectionChanged += (sender, e) => DeleteMeasurementsCommand.ChangeCanExecute();
            _displayedMeasurements = new ObservableCollection<NirsBundle>();
            // The user setting picks the spectrum x-axis: wavelength when set, wavenumber
            // otherwise.
            _abscissaInfo = _userAppSettingsManager.ShowSpectraWithWavelength ? AbscissaInfo.Wavelength : AbscissaInfo.Wavenumber;
            _isAutoAcquisitionEnabled = _userAppSettingsManager.IsAutoAcquisitionEnabled;

            NavigateBackCommand = new AppCommand(
                execute: async () => await ExecuteNavigateBackCommand()
            );

            NavigateToSettingsCommand = new AppCommand(
                execute: async () => await ExecuteNavigateToSettingsCommand(),
                canExecute: CanExecuteNavigateToSettingsCommand
            );

            NavigateToSpectrometerSelectionCommand = new AppCommand(
                execute: async () => await ExecuteNavigateToSpectrometerSelectionCommand()
            );

            LoadMeasurementsCommand = new AppCommand(
                execute: async () => await ExecuteLoadMeasurementsCommand(),
                canExecute: CanExecuteLoadMeasurementsCommand
            );

            DeleteMeasurementCommand = new AppCommand<NirsBundle>(
                execute: async (scoring) => await ExecuteDeleteMeasurementCommand(scoring),
                canExecute: CanExecuteDeleteMeasurementCommand
            );

            DeleteMeasurementsCommand = new AppCommand(
                execute: async () => await ExecuteDeleteMeasurementsCommand(),
                canExecute: CanExecuteDeleteMeasurementsCommand
            );

            HandleMeasurementSelectionChangeCommand = new AppCommand<NotifyCollectionChangedEventArgs>(
                execute: ExecuteHandleMeasurementSelectionChangeCommand
            );

            StartAutoAcquisitionCommand = new AppCommand(
                execute: async () => await ExecuteStartAutoAcquisitionCommand(),
                canExecute: CanExecuteStartAutoAcquisitionCommand
            );

            // Stopping is synchronous, so no async wrapper is needed.
            StopAutoAcquisitionCommand = new AppCommand(
                execute: ExecuteStopAutoAcquisitionCommand,
                canExecute: CanExecuteStopAutoAcquisitionCommand
            );

            ActionCommand = new AppCommand(
                execute: async () => await ExecuteActionCommand(),
                canExecute: CanExecuteActionCommand
            );

            // Events are wired only after every command exists, because handlers that fire refresh
            // those commands.
            RegisterEventHandlers();
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }

        private void RegisterEventHandlers() {
            _connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseLoadingSubscription = _useCaseManager.UseCaseLoadingEvent.Subscribe(OnNextUseCaseLoadingEvent);
            _userAppSettingsManager.AutoAcquisitionEnabled += SettingsHelper_AutoAcquisitionEnabled;
            _userAppSettingsManager.AutoAcquisitionDisabled += SettingsHelper_AutoAcquisitionDisabled;
            _measurementHelper.MeasurementStarted += MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed += MeasurementHelper_MeasurementFailed;
            _measurementHelper.MultiMeasurementProcessProceeded += MeasurementHelper_MultiMeasurementProcessProceeded;
            _measurementHelper.AutoMeasurementStarted += MeasurementHelper_AutoMeasurementStarted;
            _measurementHelper.AutoMeasurementStopped += MeasurementHelper_AutoMeasurementStopped;
            _bundleHelper.BundlesLoadingFinished += BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished += BundleHelper_BundleCreationFinished;
            _bundleHelper.BundleDeletionFinished += BundleHelper_BundleDeletionFinished;
        }

        private void DeregisterEventHandlers() {
            _connectedSpectrometerManager.ActiveSpectrometerChanged -= ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            _useCaseLoadingSubscription.Dispose();
            _userAppSettingsManager.AutoAcquisitionEnabled -= SettingsHelper_AutoAcquisitionEnabled;
            _userAppSettingsManager.AutoAcquisitionDisabled -= SettingsHelper_AutoAcquisitionDisabled;
            _measurementHelper.MeasurementStarted -= MeasurementHelper_MeasurementStarted;
            _measurementHelper.MeasurementFailed -= MeasurementHelper_MeasurementFailed;
            _measurementHelper.AutoMeasurementStarted -= MeasurementHelper_AutoMeasurementStarted;
            _measurementHelper.AutoMeasurementStopped -= MeasurementHelper_AutoMeasurementStopped;
            _measurementHelper.MultiMeasurementProcessProceeded -= MeasurementHelper_MultiMeasurementProcessProceeded;
            _bundleHelper.BundlesLoadingFinished -= BundleHelper_BundlesLoadingFinished;
            _bundleHelper.BundleCreationFinished -= BundleHelper_BundleCreationFinished;
            _bundleHelper.BundleDeletionFinished -= BundleHelper_BundleDeletionFinished;
        }

        /// <summary>
        /// The old spectrometer is deregistered before the field is replaced, so its button and
        /// status events no longer reach this view model. Going through the property setter
        /// refreshes the commands for the new device, which may be null.
        /// </summary>
        private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e) {
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);
            ActiveSpectrometer = e.ActiveSpectrometer;
            RegisterSpectrometerEventHandlers(ActiveSpectrometer);
            IsSpectrometerActionPossible = ActiveSpectrometer?.CanPerformAction ?? false;
        }

        /// <summary>
        /// Any value other than Started or Finished is ignored. Compatibility is queried again only
        /// once loading has finished, and StartAutoAcquisition and Action stay disabled while the
        /// check runs.
        /// </summary>
        private void OnNextUseCaseLoadingEvent(UseCaseLoading useCaseLoadingEvent) {
            switch (useCaseLoadingEvent) {
                case UseCaseLoading.Started:
                    IsCheckingCompatibility = true;
                    break;

                case UseCaseLoading.Finished:
                    IsCheckingCompatibility = false;
                    IsUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(UseCase);
                    break;
            }
        }

        private void SettingsHelper_AutoAcquisitionEnabled(object sender, EventArgs e) {
            IsAutoAcquisitionEnabled = true;
        }

        private void SettingsHelper_AutoAcquisitionDisabled(object sender, EventArgs e) {
            IsAutoAcquisitionEnabled = false;
        }

        private void MeasurementHelper_MeasurementStarted(object sender, EventArgs e) {
            IsSpectrometerActionAllowed = false;
        }

        private void MeasurementHelper_MeasurementFailed(object sender, EventArgs e) {
            IsSpectrometerActionAllowed = true;
        }

        private void MeasurementHelper_MultiMeasurementProcessProceeded(object sender, NIRS_brineLix_App.UX.Events.Measurement.MultiMeasurementProcessEventArgs e) {
            // Between the steps of a multi-measurement the next measurement is allowed; after the
            // last step actions stay locked until the bundle is created.
            IsSpectrometerActionAllowed = !e.MultiMeasurementProcess.Finished;
        }

        private void MeasurementHelper_AutoMeasurementStarted(object sender, EventArgs e) {
            IsAutoAcquisitionRunning = true;
        }

        private void MeasurementHelper_AutoMeasurementStopped(object sender, EventArgs e) {
            IsAutoAcquisitionRunning = false;
        }

        /// <summary>
        /// Loading events for other use cases are ignored, so only bundles matching UseCase by
        /// identity replace Measurements.
        /// </summary>
        private void BundleHelper_BundlesLoadingFinished(object sender, BundlesEventArgs e) {
            if (e.Bundles.UseCase.IdentityEquals(UseCase)) {
                Measurements = e.Bundles;
            }
        }

        private async void BundleHelper_BundleCreationFinished(object sender, BundleEventArgs e) {
            await HandleBundleCreationFinish(e.Success, e.Bundle);
        }

        /// <summary>
        /// The action lock is released first, whether or not creation succeeded. A failed creation
        /// therefore still lets the user measure again.
        /// </summary>
        private async Task HandleBundleCreationFinish(bool success, NirsBundle bundle) {
            IsSpectrometerActionAllowed = true;

            // A successful bundle from another use case is neither selected nor counted. One
            // without a spectra list is counted but not added to the selection.
            if (success && bundle.BelongsToUseCase(UseCase)) {
                if (bundle.NirsSpectraList != null) {
                    // The add runs on the main thread because the collection is bound to the view.
                    // The CollectionChanged handler then refreshes DeleteMeasurementsCommand.
                    await _threadService.InvokeOnMainThreadAsync(() => SelectedMeasurements.Add(bundle));
                }

                NewRecordsCount++;
            }
        }

        private async void BundleHelper_BundleDeletionFinished(object sender, BundleEventArgs e) {
            await HandleBundleDeletion(e.Success, e.Bundle);
        }

        /// <summary>
        /// Failed deletions and bundles of other use cases leave the list untouched. A matching one
        /// is removed from DisplayedMeasurements on the main thread.
        /// </summary>
        private async Task HandleBundleDeletion(bool success, NirsBundle bundle) {
            if (success && bundle.BelongsToUseCase(UseCase)) {
                await _threadService.InvokeOnMainThreadAsync(() => DisplayedMeasurements.Remove(bundle));
            }
        }

        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer) {
            if (connectedSpectrometer != null) {
                connectedSpectrometer.ButtonPressed += ConnectedSpectrometer_ButtonPressed;
                // The callback reads the _activeSpectrometer field rather than the parameter, so
                // it always evaluates whichever device is active when the status arrives.
                _statusSubscription = connectedSpectrometer.Status.Subscribe((SpectrometerStatus status) => {
                    IsSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
                });
            }
        }

        private void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer) {
            if (connectedSpectrometer != null) {
                connectedSpectrometer.ButtonPressed -= ConnectedSpectrometer_ButtonPressed;
                _statusSubscription.Dispose();
            }
        }

        private async void ConnectedSpectrometer_ButtonPressed(object sender, EventArgs e) {
            await HandleButtonPress();
        }

        /// <summary>
        /// Uses the same guard as ActionCommand, plus _isActive, so a press while the screen is
        /// paused or while an action is blocked does nothing.
        /// </summary>
        private async Task HandleButtonPress() {
            if (_isActive && CanExecuteActionCommand()) {
                await ExecuteActionCommand();
            }
        }

        #region ViewModel implementation

        public override async Task InitializeAsync(object navigationData) {
            await Task.Delay(100);
            // The list is filled through BundlesLoadingFinished. The awaited call only toggles the
            // loading flag.
            await ExecuteLoadMeasurementsCommand();
        }

        public override void OnResume() {
            _isActive = true;
        }

        /// <summary>
        /// Pausing also stops any running auto measurement. Otherwise acquisition would carry on
        /// with the screen inactive.
        /// </summary>
        public override void OnPause() {
            _isActive = false;
            _measurementHelper.StopAutoMeasurement();
        }

        /// <summary>
        /// Uses the same ActiveSpectrometer that was last registered, so its button handler and
        /// status subscription are released.
        /// </summary>
        public override void Terminate() {
            DeregisterEventHandlers();
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);
        }

        #endregion
        #region View binding properties

        public UseCase UseCase {
            get { return _useCase; }
            set { SetProperty(ref _useCase, value); }
        }

        public Campaign Campaign {
            get { return _campaign; }
            set { SetProperty(ref _campaign, value); }
        }

        public Sample Sample {
            get { return _sample; }
            set { SetProperty(ref _sample, value); }
        }

        public ConnectedSpectrometer ActiveSpectrometer {
            get { return _activeSpectrometer; }
            set { SetPropertyAndRefreshCommands(ref _activeSpectrometer, value); }
        }

        public bool IsSpectrometerActionPossible {
            get { return _isSpectrometerActionPossible; }
            set { SetPropertyAndRefreshCommands(ref _isSpectrometerActionPossible, value); }
        }

        public bool IsSpectrometerActionAllowed {
            get { return _isSpectrometerActionAllowed; }
            set { SetPropertyAndRefreshCommands(ref _isSpectrometerActionAllowed, value); }
        }

        public bool IsCheckingCompatibility {
            get { return _isCheckingCompatibility; }
            set { SetPropertyAndRefreshCommands(ref _isCheckingCompatibility, value); }
        }

        public bool IsUseCaseCompatible {
            get { return _isUseCaseCompatible; }
            set { SetPropertyAndRefreshCommands(ref _isUseCaseCompatible, value); }
        }

        public bool IsLoadingMeasurements {
            get { return _isLoadingMeasurements; }
            set { SetPropertyAndRefreshCommands(ref _isLoadingMeasurements, value); }
        }

        public bool IsDeletingMeasurements {
            get { return _isDeletingMeasurements; }
            set { SetPropertyAndRefreshCommands(ref _isDeletingMeasurements, value); }
        }

        public BundleCollection Measurements {
            get { return _measurements; }
            set { SetProperty(ref _measurements, value); }
        }

        public ObservableCollection<object> SelectedMeasurements {
            get { return _selectedMeasurements; }
            set { SetPropertyAndRefreshCommands(ref _selectedMeasurements, value); }
        }

        public ObservableCollection<NirsBundle> DisplayedMeasurements {
            get { return _displayedMeasurements; }
            set { SetProperty(ref _displayedMeasurements, value); }
        }

        public AbscissaInfo AbscissaInfo {
            get { return _abscissaInfo; }
            set { SetProperty(ref _abscissaInfo, value); }
        }

        public int NewRecordsCount {
            get { return _newRecordsCount; }
            set { SetProperty(ref _newRecordsCount, value); }
        }

        public bool IsAutoAcquisitionEnabled {
            get { return _isAutoAcquisitionEnabled; }
            set { SetPropertyAndRefreshCommands(ref _isAutoAcquisitionEnabled, value); }
        }

        public bool IsAutoAcquisitionRunning {
            get { return _isAutoAcquisitionRunning; }
            set { SetPropertyAndRefreshCommands(ref _isAutoAcquisitionRunning, value); }
        }

        #endregion
        #region View command methods

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand() {
            await _navigationService.NavigateBack();
        }

        public IAppCommand NavigateToSettingsCommand { get; }

        private async Task ExecuteNavigateToSettingsCommand() {
            await _navigationService.NavigateTo<DataCollectionSettingsViewModel>();
        }

        /// <summary>
        /// Settings cannot be opened while auto acquisition is running.
        /// </summary>
        private bool CanExecuteNavigateToSettingsCommand() {
            return !IsAutoAcquisitionRunning;
        }

        public IAppCommand NavigateToSpectrometerSelectionCommand { get; }

        private Task ExecuteNavigateToSpectrometerSelectionCommand() {
            return _navigationService.NavigateTo<SpectrometerSelectionViewModel>();
        }

        public IAppCommand LoadMeasurementsCommand { get; }

        /// <summary>
        /// Both collections are cleared first, so stale selections are never shown with the new
        /// data. Measurements itself is replaced by the BundlesLoadingFinished handler, not from
        /// the awaited result.
        /// </summary>
        private async Task ExecuteLoadMeasurementsCommand() {
            SelectedMeasurements.Clear();
            DisplayedMeasurements.Clear();
            // While true, this disables loading, deleting and ActionCommand, so no second load or
            // measurement overlaps this one.
            IsLoadingMeasurements = true;
            await _bundleHelper.LoadBundles(_useCase);
            IsLoadingMeasurements = false;
        }

        private bool CanExecuteLoadMeasurementsCommand() {
            return IsSpectrometerActionAllowed && !IsLoadingMeasurements && !IsDeletingMeasurements;
        }

        public IAppCommand DeleteMeasurementCommand { get; }

        /// <summary>
        /// Deletes a single bundle without asking for confirmation, wrapping it in a one-element
        /// array. The list update arrives later through BundleDeletionFinished.
        /// </summary>
        private async Task ExecuteDeleteMeasurementCommand(NirsBundle scoring) {
            IsDeletingMeasurements = true;
            await _bundleHelper.DeleteBundles(_useCase, new NirsBundle[] { scoring });
            IsDeletingMeasurements = false;
        }

        /// <summary>
        /// The bundle argument is not inspected. Availability depends only on the shared flags.
        /// </summary>
        private bool CanExecuteDeleteMeasurementCommand(NirsBundle scoring) {
            return IsSpectrometerActionAllowed && !IsLoadingMeasurements && !IsDeletingMeasurements;
        }

        public IAppCommand DeleteMeasurementsCommand { get; }

        private async Task ExecuteDeleteMeasurementsCommand() {
            // Proceeds only if the user picks Continue. Cancel leaves the selection and the flags
            // untouched.
            if (await _userInteractionService.ShowDecision(new NIRS_brineLix_App.Models.Message.Message(NIRS_brineLix_App.Localization.AppResources.MeasurementDeletionConfirmationTitle, NIRS_brineLix_App.Localization.AppResources.MeasurementDeletionConfirmationMessage), NIRS_brineLix_App.UX.Services.UserInteraction.UserOption.Continue, NIRS_brineLix_App.UX.Services.UserInteraction.UserOption.Cancel)) {
                IsDeletingMeasurements = true;
                // The selection is copied into an array before awaiting, so later selection
                // changes cannot alter which bundles are deleted.
                var selectedMeasurements = SelectedMeasurements.Cast<NirsBundle>().ToArray();
                await _bundleHelper.DeleteBundles(UseCase, selectedMeasurements);
                IsDeletingMeasurements = false;
            }
        }

        private bool CanExecuteDeleteMeasurementsCommand() {
            // For example, with two selected bundles and no load, delete or measurement in
            // progress, this returns true. Clearing the selection makes it false through the
            // CollectionChanged refresh.
            return SelectedMeasurements.Count > 0 && IsSpectrometerActionAllowed && !IsLoadingMeasurements && !IsDeletingMeasurements;
        }

        public IAppCommand HandleMeasurementSelectionChangeCommand { get; }

        /// <summary>
        /// Mirrors selection changes into DisplayedMeasurements. Only Add and Remove are handled,
        /// so a Reset from Clear is ignored. That is why ExecuteLoadMeasurementsCommand clears
        /// DisplayedMeasurements itself.
        /// </summary>
        private void ExecuteHandleMeasurementSelectionChangeCommand(NotifyCollectionChangedEventArgs e) {
            switch (e.Action) {
                case NotifyCollectionChangedAction.Add:
                    e.NewItems.Cast<NirsBundle>().ForEach((bundle) => {
                        DisplayedMeasurements.Add(bundle);
                    });
                    break;

                case NotifyCollectionChangedAction.Remove:
                    e.OldItems.Cast<NirsBundle>().ForEach((bundle) => {
                        DisplayedMeasurements.Remove(bundle);
                    });
                    break;
            }
        }

        public IAppCommand StartAutoAcquisitionCommand { get; }

        /// <summary>
        /// The command's CanExecute does not check for a spectrometer, so a missing one is handled
        /// here by returning early.
        /// </summary>
        private async Task ExecuteStartAutoAcquisitionCommand() {
            var connectedSpectrometer = ActiveSpectrometer;
            if (connectedSpectrometer == null) {
                return;
            }

            // An uncalibrated spectrometer is sent to calibration instead of starting. The saved
            // auto acquisition settings are used only when it is calibrated.
            if (connectedSpectrometer.CalibrationStatus.Value.IsCalibrated) {
                var autoMeasurementSettings = _userAppSettingsManager.AutoAcquisitionSettings;
                await _measurementHelper.StartAutoMeasurement(autoMeasurementSettings);
            } else {
                await _navigationService.NavigateTo<CalibrationViewModel>(_activeSpectrometer);
            }
        }

        private bool CanExecuteStartAutoAcquisitionCommand() {
            // Start requires auto acquisition to be enabled in settings, not already running, and
            // a finished compatibility check that found the use case compatible.
            return !IsCheckingCompatibility && IsUseCaseCompatible && IsAutoAcquisitionEnabled && !IsAutoAcquisitionRunning;
        }

        public IAppCommand StopAutoAcquisitionCommand { get; }

        private void ExecuteStopAutoAcquisitionCommand() {
            _measurementHelper.StopAutoMeasurement();
        }

        private bool CanExecuteStopAutoAcquisitionCommand() {
            // Stop is available only while auto acquisition is both enabled and running. Both
            // flags come from settings and measurement events.
            return IsAutoAcquisitionEnabled && IsAutoAcquisitionRunning;
        }

        public override IAppCommand ActionCommand { get; }

        /// <summary>
        /// The same calibration branch as the auto start applies. A calibrated device takes a
        /// single measurement, and the resulting bundle comes back through BundleCreationFinished.
        /// </summary>
        private async Task ExecuteActionCommand() {
            var connectedSpectrometer = ActiveSpectrometer;
            if (connectedSpectrometer == null) {
                return;
            }

            if (connectedSpectrometer.CalibrationStatus.Value.IsCalibrated) {
                await _measurementHelper.StartMeasurement();
            } else {
                await _navigationService.NavigateTo<CalibrationViewModel>(_activeSpectrometer);
            }
        }

        /// <summary>
        /// Manual measuring is blocked whenever auto acquisition is enabled, not just while it
        /// runs, so the two modes never mix. Example: with a connected, ready, compatible device
        /// and nothing loading or deleting, this is true. Once MeasurementStarted clears
        /// IsSpectrometerActionAllowed it stays false until bundle creation finishes or the
        /// measurement fails.
        /// </summary>
        private bool CanExecuteActionCommand() {
            return ActiveSpectrometer != null && IsSpectrometerActionPossible && IsSpectrometerActionAllowed && !IsCheckingCompatibility && IsUseCaseCompatible && !IsAutoAcquisitionEnabled && !IsLoadingMeasurements && !IsDeletingMeasurements;

        }

        #endregion
    }
}
