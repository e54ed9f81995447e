/*
 * Backs the app bar. It shows the active spectrometer's battery, calibration and
 * connection-in-progress state, plus API reachability, backend stage and the signed-in user, and
 * it offers the bar's navigation commands. The constructor seeds each value from the injected
 * managers, then hooks app-wide events and the active device's events. When the active
 * spectrometer changes, handlers and both status subscriptions move from the old device to the new
 * one. The current predefined metadata's integration time is then pushed to the device, as it is
 * whenever that metadata changes. Battery levels are checked against thresholds with a per-device
 * warning state.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.UX.Extensions.Metadata;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Events.Exception;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Events.User;
using NIRS_brineLix_App.UX.Helpers.Api;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Contact;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Hardware;
using NIRS_brineLix_App.UX.Helpers.Metadata;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Models.Api;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using NIRS_brineLix_App.UX.Models.Spectrometer;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Models.Spectrometer;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Views;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class AppBarViewModel : ViewModelBase
    {
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IKnownSpectrometerManager _knownSpectrometerManager;
        private readonly IMetadataManager _metadataManager;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IWebsiteOpener _websiteOpener;
        /// <summary>
        /// Disposables for the active device's battery and calibration status subscriptions. Each
        /// registration replaces them, and deregistration disposes them, so only the last
        /// registered device feeds these values.
        /// </summary>
        private IDisposable _batteryStatusSubscription;
        private IDisposable _calibrationStatusSubscription;
        /// <summary>
        /// Battery warning state keyed by hardware identifier. An entry is added with All when a
        /// device is first registered and removed when it disconnects, so a reconnected device
        /// starts with every warning enabled again. The comparisons below treat the values as
        /// ordered None, CriticalOnly, All.
        /// </summary>
        private readonly Dictionary<string, BatteryWarningsToShow> _batteryWarningsToShow = new Dictionary<string, BatteryWarningsToShow>();

        public AppBarViewModel(
            IApiReachabilityAssembler apiReachabilityAssembler,
            IBackendHelper backendHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IExceptionHelper exceptionHelper,
            IExternalHardwareInfoFetcher externalHardwareInfoFetcher,
            IKnownSpectrometerManager knownSpectrometerManager,
            IMetadataManager metadataManager,
            INavigationService navigationService,
            ISpectrometerConnectionProcessHandler spectrometerConnectionProcessHandler,
            IThreadService threadService,
            IUserInteractionService userInteractionService,
            IUserManager userManager,
            IWebsiteOpener websiteOpener
        ) : base(navigationService, threadService)
        {
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _exceptionHelper = exceptionHelper;
            _knownSpectrometerManager = knownSpectrometerManager;
            _metadataManager = metadataManager;
            _userInteractionService = userInteractionService;
            _websiteOpener = websiteOpener;

            // Backing fields are seeded directly, so the bar shows the current state at
            // construction without waiting for any event. The null-conditional leaves battery and
            // calibration null when no spectrometer is active.
            _isConnectingSpectrometer = spectrometerConnectionProcessHandler.IsConnectingSpectrometer;
            _activeSpectrometer = connectedSpectrometerManager.ActiveSpectrometer;
            _batteryStatus = connectedSpectrometerManager.ActiveSpectrometer?.BatteryStatus.Value;
            _calibrationStatus = connectedSpectrometerManager.ActiveSpectrometer?.CalibrationStatus.Value;
            _apiReachability = apiReachabilityAssembler.ApiReachability.Value;
            _backendStage = backendHelper.CurrentBackendConfiguration.Stage;
            _user = userManager.CurrentUser;

            // The bar starts disabled and without a home button. The bool-taking commands receive
            // the enabled state as their parameter instead of reading IsAppBarEnabled.
            IsAppBarEnabled = false;
            ShowHomeButton = false;

            // Each command wraps its Execute method; CloseCalibrationRecommendationCommand is the
            // only synchronous one.
            NavigateToHomeCommand = new AppCommand(async () => await ExecuteNavigateToHomeCommand());
            NavigateToSpectrometerCommand = new AppCommand<bool>(async (b) => await ExecuteNavigateToSpectrometerCommand(b));
            OpenCustomerWebsiteCommand = new AppCommand<bool>(async (b) => await ExecuteOpenCustomerWebsiteCommand(b));
            CalibrateCommand = new AppCommand(async () => await ExecuteCalibrateCommand());
            CloseCalibrationRecommendationCommand = new AppCommand(ExecuteCloseCalibrationRecommendationCommand);
            NavigateToHelpCommand = new AppCommand(async () => await ExecuteNavigateToHelpCommand());
            NavigateToSettingsCommand = new AppCommand(async () => await ExecuteNavigateToSettingsCommand());

            // The spectrometer already active at construction is registered here as well, so it is
            // watched without waiting for an ActiveSpectrometerChanged event.
            RegisterEventHandlers(apiReachabilityAssembler, connectedSpectrometerManager, externalHardwareInfoFetcher, exceptionHelper, metadataManager, spectrometerConnectionProcessHandler, userManager);
            RegisterSpectrometerEventHandlers(_activeSpectrometer);
        }

        /// <summary>
        /// Hooks the app-wide sources once; none of these subscriptions or event handlers is
        /// removed anywhere in this class.
        /// </summary>
        private void RegisterEventHandlers(
            IApiReachabilityAssembler apiReachabilityAssembler,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IExternalHardwareInfoFetcher externalHardwareInfoFetcher,
            IExceptionHelper userLevelExceptionHelper,
            IMetadataManager metadataManager,
            ISpectrometerConnectionProcessHandler spectrometerConnectionProcessHandler,
            IUserManager userManager
        )
        {
            apiReachabilityAssembler.ApiReachability.Subscribe(OnNextApiReachability);
            connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
            connectedSpectrometerManager.CalibrationRecommended += ConnectedSpectrometerManager_CalibrationRecommended;
            metadataManager.CurrentPredefinedMetadataItems.Subscribe(OnNextPredefinedMetadataItems);
            spectrometerConnectionProcessHandler.SpectrometerConnectionStarted += SpectrometerConnectionProcessHandler_SpectrometerConnectionStarted;
            spectrometerConnectionProcessHandler.SpectrometerConnectionFinished += SpectrometerConnectionProcessHandler_SpectrometerConnectionFinished;
            externalHardwareInfoFetcher.FirmwareUpdateRequested += FirmwareUpdateCheckHandler_FirmwareUpdateRequested;
            userLevelExceptionHelper.ExcpetionFeedback += ExceptionHelper_ExcpetionFeedback;
            userManager.CurrentUserChanged += UserHelper_CurrentUserChanged;
        }

        private void OnNextApiReachability(ApiReachability apiReachability)
        {
            ApiReachability = apiReachability;
        }

        /// <summary>
        /// Order matters: the old device is deregistered while ActiveSpectrometer still refers to
        /// it. Assigning the new device first would leave the old handlers attached and overwrite
        /// the subscription fields without disposing them. Battery and calibration are copied from
        /// the new device at once, or set to null when it is null.
        /// </summary>
        private async void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            DeregisterSpectrometerEventHandlers(ActiveSpectrometer);

            ActiveSpectrometer = e.ActiveSpectrometer;
            RegisterSpectrometerEventHandlers(ActiveSpectrometer);

            BatteryStatus = e.ActiveSpectrometer?.BatteryStatus.Value;
            CalibrationStatus = e.ActiveSpectrometer?.CalibrationStatus.Value;

            // Uses the metadata current at the moment of the switch, so a newly active device gets
            // the integration time of the open use case.
            await SetIntegrationTime(e.ActiveSpectrometer, _metadataManager.CurrentPredefinedMetadataItems.Value);
        }

        private async Task SetIntegrationTime(ConnectedSpectrometer activeSpectrometer, IPredefinedMetadataItems predefinedMetadataItems)
        {
            // Without metadata (no use case opened yet, or the user signed out and the device is
            // being disconnected) the device is left as it is.
            if (activeSpectrometer == null || predefinedMetadataItems == null)
            {
                return;
            }

            // Device I/O runs off the UI thread. The integration time is read at the moment of the
            // call; without a valid integration time item the device's own setting is restored.
            predefinedMetadataItems.TryGetValidIntegrationTime(out float? integrationTime);
            await ThreadService.ExecuteInBackgroundAsync(async () => await activeSpectrometer.RequestSettingsChange(new HardwareSettingsChangeRequest(integrationTime)));
        }

        /// <summary>
        /// Every recommendation info is stored. A negative recommendation always clears the
        /// proposal, while a positive one raises it only when LeadTime is above zero. With LeadTime
        /// zero or negative, the info is updated but IsCalibrationProposed keeps its previous
        /// value.
        /// </summary>
        private void ConnectedSpectrometerManager_CalibrationRecommended(object sender, CalibrationRecommendedEventArgs e)
        {
            if (!e.CalibrationRecommendationInfo.IsCalibrationRecommended)
            {
                IsCalibrationProposed = false;
                CalibrationRecommendationInfo = e.CalibrationRecommendationInfo;
                return;
            }

            CalibrationRecommendationInfo = e.CalibrationRecommendationInfo;

            if (e.CalibrationRecommendationInfo.LeadTime > TimeSpan.Zero)
            {
                IsCalibrationProposed = true;
            }
        }

        /// <summary>
        /// Re-applies the integration time to the device the manager reports as active each time
        /// the predefined metadata changes. SetIntegrationTime returns early when either value is
        /// null.
        /// </summary>
        private async void OnNextPredefinedMetadataItems(IPredefinedMetadataItems predefinedMetadataItems)
        {
            await SetIntegrationTime(_connectedSpectrometerManager.ActiveSpectrometer, predefinedMetadataItems);
        }

        private void SpectrometerConnectionProcessHandler_SpectrometerConnectionStarted(object sender, EventArgs e)
        {
            IsConnectingSpectrometer = true;
        }

        private void SpectrometerConnectionProcessHandler_SpectrometerConnectionFinished(object sender, EventArgs e)
        {
            // The busy flag is cleared in every case. When the manager reports no active
            // spectrometer, the stored default identifier is left unchanged; otherwise the active
            // device becomes the default.
            IsConnectingSpectrometer = false;
            var connectedSpectrometer = _connectedSpectrometerManager.ActiveSpectrometer;

            if (connectedSpectrometer == null)
            {
                return;
            }

            _knownSpectrometerManager.HardwareIdentifierOfDefaultSpectrometer = connectedSpectrometer.HardwareInfo.HardwareIdentifier;
        }

        /// <summary>
        /// Opens the firmware update page with the request carried by the event.
        /// </summary>
        private async void FirmwareUpdateCheckHandler_FirmwareUpdateRequested(object sender, FirmwareUpdateRequestedEventArgs e)
        {
            await HandleFirmwareUpdateRequest(e);
        }

        private async Task HandleFirmwareUpdateRequest(FirmwareUpdateRequestedEventArgs e)
        {
            await _navigationService.NavigateTo<FirmwareUpdateViewModel>(e.FirmwareUpdateRequest);
        }

        /// <summary>
        /// Turns an exception reported through ExcpetionFeedback into a contact form preset with
        /// that exception.
        /// </summary>
        private async void ExceptionHelper_ExcpetionFeedback(object sender, ExceptionEventArgs e)
        {
            await SendExceptionAsFeedback(e);
        }

        private async Task SendExceptionAsFeedback(ExceptionEventArgs e)
        {
            await _navigationService.NavigateTo<ContactViewModel>(new ContactPresets(e.Exception));
        }

        private void UserHelper_CurrentUserChanged(object sender, UserChangedEventArgs e)
        {
            User = e.User;
        }

        /// <summary>
        /// Does nothing for null. The warning entry is added only for an unknown identifier, so a
        /// device still present in the dictionary keeps its earlier warning state.
        /// </summary>
        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ErrorOccurred += ConnectedSpectrometer_ErrorOccurred;
                connectedSpectrometer.Disconnected += ConnectedSpectrometer_Disconnected;

                if (!_batteryWarningsToShow.ContainsKey(connectedSpectrometer.HardwareInfo.HardwareIdentifier))
                {
                    _batteryWarningsToShow.Add(connectedSpectrometer.HardwareInfo.HardwareIdentifier, BatteryWarningsToShow.All);
                }

                // Battery updates go through HandleBatteryStatusChange, which may await a warning
                // message; calibration updates just replace the displayed status.
                _batteryStatusSubscription = connectedSpectrometer.BatteryStatus.Subscribe(async (batteryStatus) => await HandleBatteryStatusChange(batteryStatus));
                _calibrationStatusSubscription = connectedSpectrometer.CalibrationStatus.Subscribe((calibrationStatus) => CalibrationStatus = calibrationStatus);
            }
        }

        /// <summary>
        /// Must receive the device that was last registered, because the subscription fields belong
        /// to that registration. The warning entry is kept here; only Disconnected removes it.
        /// </summary>
        private void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                connectedSpectrometer.ErrorOccurred -= ConnectedSpectrometer_ErrorOccurred;
                connectedSpectrometer.Disconnected -= ConnectedSpectrometer_Disconnected;

                _batteryStatusSubscription.Dispose();
                _calibrationStatusSubscription.Dispose();
            }
        }

        private async void ConnectedSpectrometer_ErrorOccurred(object sender, HardwareErrorEventArgs e)
        {
            await HandleErrorOccurrence(e.Error);
        }

        /// <summary>
        /// Uses the sender to find the entry to drop. The device then starts with all battery
        /// warnings enabled the next time it is registered.
        /// </summary>
        private void ConnectedSpectrometer_Disconnected(object sender, EventArgs e)
        {
            var connectedSpectrometer = sender as ConnectedSpectrometer;

            if (connectedSpectrometer != null)
            {
                _batteryWarningsToShow.Remove(connectedSpectrometer.HardwareInfo.HardwareIdentifier);
            }
        }

        private async Task HandleBatteryStatusChange(BatteryStatus batteryStatus)
        {
            // The displayed status is updated before any warning is awaited.
            BatteryStatus = batteryStatus;
            await EvaluateBatteryStatusAndShowMessage(batteryStatus);
        }

        /// <summary>
        /// Devices without a battery are ignored. Branches run from most to least severe, and only
        /// the first match acts. Example from state All: a level below BatteryWarningCritical shows
        /// the critical message and sets None. A level above BatteryWarningRevoke sets All. A level
        /// above 20 that reaches the last branch turns None into CriticalOnly, which re-arms only
        /// the critical warning.
        /// </summary>
        private async Task EvaluateBatteryStatusAndShowMessage(BatteryStatus batteryStatus)
        {
            if (!batteryStatus.HasBattery)
            {
                return;
            }

            // Looks the state up by the active spectrometer, which requires that
            // RegisterSpectrometerEventHandlers has already added an entry for it.
            var batteryWarningsToShow = _batteryWarningsToShow[ActiveSpectrometer.HardwareInfo.HardwareIdentifier];
            var hardwareIdentifier = ActiveSpectrometer.HardwareInfo.HardwareIdentifier;

            if (batteryStatus.BatteryLevel < Settings.BatteryWarningCritical && batteryWarningsToShow > BatteryWarningsToShow.None)
            {
                await _userInteractionService.ShowMessage(new Message(AppResources.Spectrometer_ConnectionBatteryCritical_Title, string.Format(AppResources.Spectrometer_ConnectionBatteryCritical, Settings.BatteryWarningCritical)), UserOption.Continue);
                _batteryWarningsToShow[hardwareIdentifier] = BatteryWarningsToShow.None;
            }
            else if (batteryStatus.BatteryLevel < Settings.BatteryWarningLow && batteryWarningsToShow > BatteryWarningsToShow.CriticalOnly)
            {
                await _userInteractionService.ShowMessage(new Message(AppResources.Spectrometer_ConnectionBatteryLow_Title, string.Format(AppResources.Spectrometer_ConnectionBatteryLow, Settings.BatteryWarningLow)), UserOption.Continue);
                _batteryWarningsToShow[hardwareIdentifier] = BatteryWarningsToShow.CriticalOnly;
            }
            else if (batteryStatus.BatteryLevel > Settings.BatteryWarningRevoke && batteryWarningsToShow < BatteryWarningsToShow.All)
            {
                _batteryWarningsToShow[hardwareIdentifier] = BatteryWarningsToShow.All;
            }
            else if (batteryStatus.BatteryLevel > 20 && batteryWarningsToShow < BatteryWarningsToShow.CriticalOnly)
            {
                _batteryWarningsToShow[hardwareIdentifier] = BatteryWarningsToShow.CriticalOnly;
            }
        }

        /// <summary>
        /// Shows the device's own error text under the hardware error title, with a single Continue
        /// option.
        /// </summary>
        private Task HandleErrorOccurrence(NIRS_brineLix_App.Models.Hardware.HardwareError error)
        {
            return _userInteractionService.ShowMessage(new Message(AppResources.Error_Hardware_Spectrometer, error.ErrorMessage), UserOption.Continue);
        }

        #region Properties

        private bool _isConnectingSpectrometer;

        /// <summary>
        /// True between SpectrometerConnectionStarted and SpectrometerConnectionFinished; seeded
        /// from the connection handler in the constructor.
        /// </summary>
        public bool IsConnectingSpectrometer
        {
            get => _isConnectingSpectrometer;
            set => SetProperty(ref _isConnectingSpectrometer, value);
        }

        private ConnectedSpectrometer _activeSpectrometer;

        public ConnectedSpectrometer ActiveSpectrometer
        {
            get => _activeSpectrometer;
            set => SetProperty(ref _activeSpectrometer, value);
        }

        private BatteryStatus _batteryStatus;

        /// <summary>
        /// Null when no spectrometer is active; otherwise the latest value received from the active
        /// device's BatteryStatus stream.
        /// </summary>
        public BatteryStatus BatteryStatus
        {
            get => _batteryStatus;
            set => SetProperty(ref _batteryStatus, value);
        }

        private CalibrationStatus _calibrationStatus;

        public CalibrationStatus CalibrationStatus
        {
            get => _calibrationStatus;
            set => SetProperty(ref _calibrationStatus, value);
        }

        private ApiReachability _apiReachability;

        public ApiReachability ApiReachability
        {
            get => _apiReachability;
            set => SetProperty(ref _apiReachability, value);
        }

        private BackendStage _backendStage;

        /// <summary>
        /// Within this class it is set only in the constructor, from the current backend
        /// configuration.
        /// </summary>
        public BackendStage BackendStage
        {
            get => _backendStage;
            set => SetProperty(ref _backendStage, value);
        }

        private User _user;

        public User User
        {
            get => _user;
            set => SetProperty(ref _user, value);
        }

        private bool _isCalibrationProposed;

        /// <summary>
        /// Set true only by a positive recommendation with a positive lead time. It is cleared by a
        /// negative recommendation and by the calibrate and close commands.
        /// </summary>
        public bool IsCalibrationProposed
        {
            get => _isCalibrationProposed;
            set => SetProperty(ref _isCalibrationProposed, value);
        }

        private CalibrationRecommendationInfo _calibrationRecommendationInfo;

        public CalibrationRecommendationInfo CalibrationRecommendationInfo
        {
            get => _calibrationRecommendationInfo;
            set => SetProperty(ref _calibrationRecommendationInfo, value);
        }

        #endregion

        #region Commands

        public IAppCommand NavigateToHomeCommand { get; }

        private Task ExecuteNavigateToHomeCommand()
        {
            return _navigationService.NavigateBackToHome();
        }

        public IAppCommand NavigateToSpectrometerCommand { get; }

        /// <summary>
        /// The bar's enabled state arrives as the command parameter, and nothing happens when it is
        /// false. With an active spectrometer this opens the connected devices page; otherwise it
        /// opens device selection.
        /// </summary>
        private Task ExecuteNavigateToSpectrometerCommand(bool isAppBarEnabled)
        {
            if (!isAppBarEnabled)
            {
                return Task.CompletedTask;
            }

            if (ActiveSpectrometer != null)
            {
                return _navigationService.NavigateTo<ConnectedSpectrometersViewModel>();
            }

            return _navigationService.NavigateTo<SpectrometerSelectionViewModel>();
        }

        public IAppCommand OpenCustomerWebsiteCommand { get; }

        /// <summary>
        /// Same gating as the spectrometer command: a disabled bar opens no website.
        /// </summary>
        private async Task ExecuteOpenCustomerWebsiteCommand(bool isAppBarEnabled)
        {
            if (!isAppBarEnabled)
            {
                return;
            }

            await _websiteOpener.OpenCustomerWebsite();
        }

        public IAppCommand CalibrateCommand { get; }

        /// <summary>
        /// The proposal is cleared before navigating, so it stays dismissed whatever happens on the
        /// calibration page. The active spectrometer is passed as navigation data.
        /// </summary>
        private Task ExecuteCalibrateCommand()
        {
            IsCalibrationProposed = false;

            return _navigationService.NavigateTo<CalibrationViewModel>(ActiveSpectrometer);
        }

        public IAppCommand CloseCalibrationRecommendationCommand { get; }

        private void ExecuteCloseCalibrationRecommendationCommand()
        {
            IsCalibrationProposed = false;
        }

        public IAppCommand NavigateToHelpCommand { get; }

        private Task ExecuteNavigateToHelpCommand()
        {
            return _navigationService.NavigateTo<HelpViewModel>();
        }

        public IAppCommand NavigateToSettingsCommand { get; }

        private Task ExecuteNavigateToSettingsCommand()
        {
            return _navigationService.NavigateTo<SettingsViewModel>();
        }


        #endregion
    }
}
