/*
 * Drives the details page of the current use case: it shows its scorings (bundles), lets the user
 * step through or delete them, and starts a measurement or a calibration from the on-screen action
 * or the spectrometer's hardware button. State is kept in a set of flags, updated from manager and
 * helper events and observables, which the CanExecute methods combine so that loading, deleting,
 * measuring and compatibility checks never overlap. The constructor subscribes to those sources,
 * and Terminate must be called to unsubscribe. Scorings is replaced when bundles finish loading,
 * and the CollectionChanged handler is moved to the new collection each time. The selected scoring
 * and its index are kept in step by hand after loading, paging, creation and deletion.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Spectrum;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.DisplayTemplate;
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
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class UseCaseDetailsViewModel : ViewModelBase
    {
        #region -------- Members --------

        private readonly IBundleHelper _bundleHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IMeasurementHelper _measurementHelper;
        private readonly IMetadataManager _metadataManager;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserAppSettingsManager _userAppSettingsManager;

        /// <summary>
        /// Set only by OnResume and OnPause and false at first, so the hardware button has no
        /// effect until the page has been resumed.
        /// </summary>
        private bool _isActive;

        private IDisposable _predefinedMetadataItemsSubscription;
        private IDisposable _useCaseLoadingSubscription;
        /// <summary>
        /// A single subscription field, valid only for the spectrometer currently registered, so
        /// registering a second spectrometer without deregistering the first would lose the first
        /// subscription.
        /// </summary>
        private IDisposable _statusSubscription;

        #endregion


        #region -------- Constructor --------

        public UseCaseDetailsViewModel(
            IBundleHelper bundleHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IMeasurementHelper measurementHelper,
            IMetadataManager metadataManager,
            INavigationService navigationService,
            IThreadService threadService,
            IUseCaseManager useCaseManager,
            IUserAppSettingsManager userAppSettingsManager)
            : base(navigationService, threadService)
        {
            _bundleHelper = bundleHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _measurementHelper = measurementHelper;
            _metadataManager = metadataManager;
            _useCaseManager = useCaseManager;
            _userAppSettingsManager = userAppSettingsManager;

            Title = _useCaseManager.CurrentUseCase.Value.ShortName;
            _useCase = _useCaseManager.CurrentUseCase.Value;
            _displayTemplate = _useCaseManager.GetDisplayTemplate(_useCase);

            // The spectrometer can be null when none is connected. In that case action is reported
            // as impossible and ActionCommand stays disabled.
            _activeSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;
            _isSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
            // Starts as allowed. Measurement and bundle events switch it off and on again
            // afterwards.
            _isSpectrometerActionAllowed = true;

            // setting the _isUseCaseCompatible field instead of the IsUseCaseCompatible property
            // to avoid multiple calls of the PropertyChanged event before the BindingContext is created
            _isUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(_useCase);

            // setting the _scorings, _selectedScoring and _selectedScoringIndex fields instead of
            // their properties to avoid multiple calls of the PropertyChanged event before the
            // BindingContext is created
            _scorings = _bundleHelper.CurrentBundles;
            _selectedScoring = _bundleHelper.SelectedBundle;
            _selectedScoringIndex = _scorings.IndexOf(_selectedScoring);

            // The axis unit follows the user setting: wavelength if it is set, otherwise
            // wavenumber.
            _abscissaInfo = _userAppSettingsManager.ShowSpectraWithWavelength ? AbscissaInfo.Wavelength : AbscissaInfo.Wavenumber;

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            LoadScoringsCommand = new AppCommand(async () => await ExecuteLoadScoringsCommand(), CanExecuteLoadScoringsCommand);
            PreviousScoringCommand = new AppCommand(ExecutePreviousScoringCommand, CanExecutePreviousScoringCommand);
            NextScoringCommand = new AppCommand(ExecuteNextScoringCommand, CanExecuteNextScoringCommand);
            DeleteScoringCommand = new AppCommand<NirsBundle>(async n => await ExecuteDeleteScoringCommand(n), CanExecuteDeleteScoringCommand);
            ActionCommand = new AppCommand(async () => await ExecuteActionCommand(), CanExecuteActionCommand);

            // The spectrometer handlers are registered after the general ones and use the
            // spectrometer captured just above.
            RegisterEventHandlers();
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }

        #endregion


        #region -------- Event handling --------

        /// <summary>
        /// Each subscription made here is undone in DeregisterEventHandlers, which must stay its
        /// exact mirror.
        /// </summary>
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
            _bundleHelper.BundleDeletionFinished += BundleHelper_BundleDeletionFinished;
        }



        /// <summary>
        /// Called from Terminate. The disposals assume RegisterEventHandlers ran, which the
        /// constructor guarantees.
        /// </summary>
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
            _bundleHelper.BundleDeletionFinished -= BundleHelper_BundleDeletionFinished;
        }



        private void OnNextPredefinedMetadataItems(IPredefinedMetadataItems predefinedMetadataItems)
        {
            // A null set of items counts as valid. Until the first item arrives the flag keeps its
            // default false, which blocks ActionCommand.
            ArePredefinedMetadataValid = predefinedMetadataItems?.AreAllValid ?? true;
        }



        /// <summary>
        /// The order matters: deregistering must use the old spectrometer before ActiveSpectrometer
        /// is overwritten, and registering then stores the new status subscription in the shared
        /// field.
        /// </summary>
        private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            DeregisterSpectrometerEventHandlers(_activeSpectrometer);
            ActiveSpectrometer = e.ActiveSpectrometer;
            RegisterSpectrometerEventHandlers(_activeSpectrometer);

            IsSpectrometerActionPossible = ActiveSpectrometer?.CanPerformAction ?? false;
        }



        private void OnNextUseCaseLoadingEvent(IUseCaseManager.UseCaseLoading useCaseLoadingEvent)
        {
            // Only the Started and Finished cases are handled and any other kind is ignored. While
            // loading, IsCheckingCompatibility blocks ActionCommand.
            switch (useCaseLoadingEvent)
            {
                case IUseCaseManager.UseCaseLoading.Started _:
                    IsCheckingCompatibility = true;
                    break;

                case IUseCaseManager.UseCaseLoading.Finished _:
                    IsCheckingCompatibility = false;
                    // Compatibility is re-evaluated only once loading finishes, because the result
                    // may depend on what was loaded.
                    IsUseCaseCompatible = _useCaseManager.IsUseCaseCompatible(UseCase);
                    break;
            }
        }



        private void MeasurementHelper_MeasurementStarted(object sender, EventArgs e)
        {
            // Together with BundleCreationFinished and MeasurementFailed, this brackets one
            // measurement: actions stay blocked from the start until a bundle is created or the
            // measurement fails.
            IsSpectrometerActionAllowed = false;
        }



        private void MeasurementHelper_MeasurementFailed(object sender, EventArgs e)
        {
            IsSpectrometerActionAllowed = true;
        }



        private void MeasurementHelper_MultiMeasurementProcessProceeded(object sender, MultiMeasurementProcessEventArgs e)
        {
            // During a multi-measurement run actions stay blocked until the process reports
            // Finished.
            IsSpectrometerActionAllowed = !e.MultiMeasurementProcess.Finished;
        }



        private void BundleHelper_BundlesLoadingFinished(object sender, BundlesEventArgs e)
        {
            // Bundles loaded for another use case are ignored.
            if (e.Bundles.UseCase.IdentityEquals(UseCase))
            {
                // The handler is moved from the old collection to the new one, so exactly one
                // collection is observed and a replaced collection no longer updates the
                // selection.
                if (Scorings != null) Scorings.CollectionChanged -= Scorings_CollectionChanged;
                Scorings = e.Bundles;
                if (Scorings != null) Scorings.CollectionChanged += Scorings_CollectionChanged;
            }
        }



        /// <summary>
        /// Only Replace actions are handled. Adds, removes and resets leave the selection to the
        /// bundle events and commands.
        /// </summary>
        private void Scorings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // when a single spectrum is replaced, search for the same spectrum in the bundle that was replaced
            if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                var scorings = e.NewItems?.Cast<NirsBundle>();
                if (scorings == null) return;

                foreach (var scoring in scorings)
                {
                    // A replacing bundle is matched to the current selection by the timestamp of
                    // its measurement, so when a bundle is updated in place the page keeps showing
                    // the same scoring as the new object.
                    if (scoring.BelongsToUseCase(UseCase) && SelectedScoring?.NirsMeasurement.Timestamp == scoring.NirsMeasurement.Timestamp)
                    {
                        SelectedScoring = scoring;
                        return;
                    }
                }
            }
        }



        private void BundleHelper_BundleCreationFinished(object sender, BundleEventArgs e)
        {
            // Actions are re-enabled even when creation failed or concerned another use case, so a
            // failed creation does not leave the page blocked.
            IsSpectrometerActionAllowed = true;
            if (!e.Success || !e.Bundle.BelongsToUseCase(UseCase)) return;
            // The index is recomputed from the current selection, which may have moved in the
            // collection after the new bundle was inserted.
            SelectedScoringIndex = Scorings.IndexOf(SelectedScoring);
        }



        private void BundleHelper_BundleDeletionFinished(object sender, BundleEventArgs e)
        {
            // Only a successful deletion in this use case adjusts the selection.
            if (!e.Success || !e.Bundle.BelongsToUseCase(UseCase)) return;

            // The selection is repaired from the remaining count, because the collection has
            // already shrunk by the time this event arrives.
            switch (Scorings.Count)
            {
                case 0:
                    SelectedScoringIndex = -1;
                    SelectedScoring = null;
                    break;

                case 1:
                    SelectedScoringIndex = 0;
                    SelectedScoring = Scorings[0];
                    break;

                default:
                    // For example, with three scorings and index 2 selected, deleting leaves two,
                    // and 2 < 2 fails, so the index drops to 1 and Scorings[1] is selected. With
                    // index 0 the item that moved into slot 0 is selected instead.
                    SelectedScoring = SelectedScoringIndex < Scorings.Count ? Scorings[SelectedScoringIndex] : Scorings[--SelectedScoringIndex];
                    break;
            }
        }

        #endregion


        #region -------- Processes --------

        /// <summary>
        /// Null is tolerated, so a page opened with no spectrometer registers nothing.
        /// </summary>
        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ButtonPressed += ConnectedSpectrometer_ButtonPressed;
                _statusSubscription = connectedSpectrometer.Status.Subscribe(status =>
                {
                    // Workaround to deaktivate action button immediately after startup if battery voltage is too low.
                    // This should actually be handled somewhere in the SpectrometerActionProcess
                    IsSpectrometerActionPossible = _activeSpectrometer?.CanPerformAction ?? false;
                });
            }
        }



        /// <summary>
        /// Disposes the shared status subscription, so it must be given the same spectrometer that
        /// was last registered.
        /// </summary>
        private void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ButtonPressed -= ConnectedSpectrometer_ButtonPressed;
                _statusSubscription.Dispose();
            }
        }



        /// <summary>
        /// Async void because it is an event handler, so exceptions from HandleButtonPress are not
        /// returned to the caller.
        /// </summary>
        private async void ConnectedSpectrometer_ButtonPressed(object sender, EventArgs e)
        {
            await HandleButtonPress();
        }



        /// <summary>
        /// The hardware button goes through the same CanExecute check as the on-screen command, so
        /// it is ignored while the page is paused or any blocking flag is set.
        /// </summary>
        private async Task HandleButtonPress()
        {
            // By default the ExecuteActionCommand is always executed when the Button is pressed
            // => This can open a new Viewmodel since pressing the Button should trigger the UseCase

            if (_isActive && CanExecuteActionCommand())
                await ExecuteActionCommand();
        }

        #endregion


        #region -------- Initialization and termination operations --------

        /// <summary>
        /// Scorings captured in the constructor is hooked here rather than there, and Terminate
        /// unhooks whichever collection is current.
        /// </summary>
        public override void Initialize(object navigationData)
        {
            if (Scorings != null) Scorings.CollectionChanged += Scorings_CollectionChanged;
        }



        public override void OnResume()
        {
            _isActive = true;
        }



        public override void OnPause()
        {
            _isActive = false;
        }



        /// <summary>
        /// Unhooks all three groups of handlers: the general events, the current spectrometer's
        /// handlers, and the current collection's CollectionChanged.
        /// </summary>
        public override void Terminate()
        {
            DeregisterEventHandlers();
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);
            if (Scorings != null) Scorings.CollectionChanged -= Scorings_CollectionChanged;
        }

        #endregion


        #region -------- Properties, modified directly --------

        private UseCase _useCase;
        public UseCase UseCase
        {
            get => _useCase;
            set => SetProperty(ref _useCase, value);
        }

        private DisplayTemplate _displayTemplate;
        public DisplayTemplate DisplayTemplate
        {
            get => _displayTemplate;
            set => SetProperty(ref _displayTemplate, value);
        }

        #endregion


        #region -------- Properties, modified via events --------

        /// <summary>
        /// Every property in this region is read by at least one CanExecute method, so each uses
        /// SetPropertyAndRefreshCommands rather than plain SetProperty.
        /// </summary>
        private bool _arePredefinedMetadataValid;
        public bool ArePredefinedMetadataValid
        {
            get => _arePredefinedMetadataValid;
            set => SetPropertyAndRefreshCommands(ref _arePredefinedMetadataValid, value);
        }

        private ConnectedSpectrometer _activeSpectrometer;
        public ConnectedSpectrometer ActiveSpectrometer
        {
            get => _activeSpectrometer;
            set => SetPropertyAndRefreshCommands(ref _activeSpectrometer, value);
        }

        private bool _isSpectrometerActionPossible;
        public bool IsSpectrometerActionPossible
        {
            get => _isSpectrometerActionPossible;
            set => SetPropertyAndRefreshCommands(ref _isSpectrometerActionPossible, value);
        }

        private bool _isSpectrometerActionAllowed;
        public bool IsSpectrometerActionAllowed
        {
            get => _isSpectrometerActionAllowed;
            set => SetPropertyAndRefreshCommands(ref _isSpectrometerActionAllowed, value);
        }

        private bool _isCheckingCompatibility;
        public bool IsCheckingCompatibility
        {
            get => _isCheckingCompatibility;
            set => SetPropertyAndRefreshCommands(ref _isCheckingCompatibility, value);
        }

        private bool _isUseCaseCompatible;
        public bool IsUseCaseCompatible
        {
            get => _isUseCaseCompatible;
            set => SetPropertyAndRefreshCommands(ref _isUseCaseCompatible, value);
        }

        private bool _isLoadingScorings;
        public bool IsLoadingScorings
        {
            get => _isLoadingScorings;
            set => SetPropertyAndRefreshCommands(ref _isLoadingScorings, value);
        }

        private bool _isDeletingScorings;
        public bool IsDeletingScorings
        {
            get => _isDeletingScorings;
            set => SetPropertyAndRefreshCommands(ref _isDeletingScorings, value);
        }

        private BundleCollection _scorings;
        public BundleCollection Scorings
        {
            get => _scorings;
            set => SetPropertyAndRefreshCommands(ref _scorings, value);
        }

        private NirsBundle _selectedScoring;
        /// <summary>
        /// Uses plain SetProperty because no CanExecute reads it. Command state follows
        /// SelectedScoringIndex instead, so the two must be updated together.
        /// </summary>
        public NirsBundle SelectedScoring
        {
            get => _selectedScoring;
            set => SetProperty(ref _selectedScoring, value);
        }

        /// <summary>
        /// Is -1 when there is no selection, 0 upward otherwise, and is expected to point at
        /// SelectedScoring within Scorings.
        /// </summary>
        private int _selectedScoringIndex;
        public int SelectedScoringIndex
        {
            get => _selectedScoringIndex;
            set => SetPropertyAndRefreshCommands(ref _selectedScoringIndex, value);
        }

        #endregion


        #region -------- Properteis, directly accessed from UI (by methods marked with ###) --------

        /// <summary>
        /// Set from the user setting in the constructor and changed afterwards from the UI.
        /// </summary>
        private AbscissaInfo _abscissaInfo;
        public AbscissaInfo AbscissaInfo //- ###
        {
            get => _abscissaInfo;
            set => SetProperty(ref _abscissaInfo, value);
        }

        #endregion


        #region -------- Commands --------

        public IAppCommand NavigateBackCommand { get; }

        public IAppCommand LoadScoringsCommand { get; }

        public IAppCommand PreviousScoringCommand { get; }

        public IAppCommand NextScoringCommand { get; }

        public IAppCommand DeleteScoringCommand { get; }

        public override IAppCommand ActionCommand { get; }

        #endregion


        #region -------- Command processing (Commands --> ###) --------

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }



        /// <summary>
        /// The loading flag blocks the other commands for the whole await. Afterwards the selection
        /// is reset to the first scoring, or to -1 and null when none exist.
        /// </summary>
        private async Task ExecuteLoadScoringsCommand()
        {
            IsLoadingScorings = true;
            await _bundleHelper.LoadBundles(UseCase);
            // Scorings is read after the await, so it reflects whatever collection
            // BundlesLoadingFinished swapped in during loading.
            SelectedScoringIndex = Scorings.Count == 0 ? -1 : 0;
            SelectedScoring = Scorings.Count == 0 ? null : Scorings[0];
            IsLoadingScorings = false;
        }



        private bool CanExecuteLoadScoringsCommand()
        {
            return IsSpectrometerActionAllowed && !IsLoadingScorings && !IsDeletingScorings;
        }



        private void ExecutePreviousScoringCommand()
        {
            // Pre-decrement moves the index first and then selects that item. For example, index 1
            // becomes 0 and selects Scorings[0]. After that CanExecutePreviousScoringCommand fails
            // because the index is no longer above 0.
            SelectedScoring = Scorings[--SelectedScoringIndex];
        }



        private bool CanExecutePreviousScoringCommand()
        {
            // The index check keeps the pre-decrement in ExecutePreviousScoringCommand from going
            // below 0.
            return SelectedScoringIndex > 0 && IsSpectrometerActionAllowed && !IsLoadingScorings && !IsDeletingScorings;
        }



        private void ExecuteNextScoringCommand()
        {
            // Pre-increment mirrors the previous command. With three scorings, index 1 becomes 2,
            // and then 2 < 3 - 1 fails, which disables Next.
            SelectedScoring = Scorings[++SelectedScoringIndex];
        }



        private bool CanExecuteNextScoringCommand()
        {
            // Reads Scorings.Count, so this check expects Scorings to be set.
            return SelectedScoringIndex < Scorings.Count - 1 && IsSpectrometerActionAllowed && !IsLoadingScorings && !IsDeletingScorings;
        }



        /// <summary>
        /// The selection is not changed here. BundleDeletionFinished repairs it once the helper
        /// reports success.
        /// </summary>
        private async Task ExecuteDeleteScoringCommand(NirsBundle scoring)
        {
            IsDeletingScorings = true;

            await _bundleHelper.DeleteBundles(UseCase, scoring);

            IsDeletingScorings = false;
        }



        private bool CanExecuteDeleteScoringCommand(NirsBundle scoring)
        {
            return IsSpectrometerActionAllowed && !IsLoadingScorings && !IsDeletingScorings;
        }



        /// <summary>
        /// The spectrometer is read into a local once so that the null check and the calibration
        /// check apply to the same instance. An uncalibrated device leads to calibration instead of
        /// a measurement.
        /// </summary>
        private async Task ExecuteActionCommand()
        {
            var spectrometer = ActiveSpectrometer;
            if (spectrometer == null) return;

            if (spectrometer.CalibrationStatus.Value.IsCalibrated)
                await _measurementHelper.StartMeasurement();
            else
                await _navigationService.NavigateTo<CalibrationViewModel>(_activeSpectrometer);
        }



        private bool CanExecuteActionCommand()
        {
            // By default there can not be more than one UseCaseDetailsViewModel ever(!)
            // since it is reused and only the UseCase is exchanged and all the stored data is deleted.
            // Therefore no special action needs to be taken when the user tries to navigate back to that ViewModel
            // Only important thing is that there cannot be any parallel actions happening e.g. Measurements while recalibration.

            return ActiveSpectrometer != null &&
                   IsSpectrometerActionPossible &&
                   IsSpectrometerActionAllowed &&
                   !IsCheckingCompatibility &&
                   IsUseCaseCompatible &&
                   !IsLoadingScorings &&
                   !IsDeletingScorings &&
                   ArePredefinedMetadataValid;
        }

        #endregion
    }
}
