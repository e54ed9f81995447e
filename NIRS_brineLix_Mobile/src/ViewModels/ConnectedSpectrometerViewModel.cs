/*
 * Shows one connected spectrometer's details and keeps them current while the page is open.
 * Initialize takes the spectrometer as navigation data and copies its info, status and settings
 * into bindable properties. It then subscribes to the device's status streams and Disconnected
 * event, and to the calibration-reference and active-spectrometer change events. Terminate undoes
 * every one of these, so Initialize must run before Terminate. IsConnected and IsActive decide
 * which commands are enabled: disconnect needs a live link, select needs it live and not yet
 * active, and calibrate needs it live and active.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Status;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.CalibrationReference;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class ConnectedSpectrometerViewModel : ViewModelBase
    {
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;

        /// <summary>
        /// Set once in Initialize and null before that, which is why every CanExecute check tests
        /// it for null first.
        /// </summary>
        private ConnectedSpectrometer _connectedSpectrometer;
        /// <summary>
        /// Read from the hardware capabilities in Initialize and reused by the settings
        /// subscription, so IntegrationTime stays null for hardware whose integration time can't be
        /// adjusted.
        /// </summary>
        private bool _isIntegrationTimeSettable;
        /// <summary>
        /// Handles returned by Subscribe, kept so DeregisterSpectrometerEventHandlers can end each
        /// stream of updates when the page terminates.
        /// </summary>
        private IDisposable _hardwareStatusSubscription;
        private IDisposable _batteryStatusSubscription;
        private IDisposable _calibrationStatusSubscription;
        private IDisposable _hardwareSettingsSubscription;

        private HardwareInfo _hardwareInfo;
        private HardwareStatus _hardwareStatus;
        private BatteryStatus _batteryStatus;
        private CalibrationStatus _calibrationStatus;
        private float? _integrationTime;

        private bool _isConnected;
        private bool _isActive;
        private string _calibrationReferenceIdentifier;

        /// <summary>
        /// The commands are built here, but the spectrometer only arrives in Initialize, so the
        /// CanExecute checks must cope with a null spectrometer until then.
        /// </summary>
        public ConnectedSpectrometerViewModel(
            ICalibrationReferenceHelper calibrationReferenceHelper,
            IConnectedSpectrometerManager connectedSpectrometerManager,
            INavigationService navigationService,
            IThreadService threadService)
            : base(navigationService, threadService)
        {
            _calibrationReferenceHelper = calibrationReferenceHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;

            Title = AppResources.Settings;

            NavigateBackCommand = new AppCommand(
                async () => await ExecuteNavigateBackCommand()
            );

            DisconnectCommand = new AppCommand(
                ExecuteDisconnectCommand,
                CanExecuteDisconnectCommand
            );

            SelectCommand = new AppCommand(
                ExecuteSelectCommand,
                CanExecuteSelectCommand
            );

            CalibrateCommand = new AppCommand(
                async () => await ExecuteCalibrateCommand(),
                CanExecuteCalibrateCommand
            );

            NavigateToSpectrometerCalibrationReferenceInputCommand = new AppCommand(
                async () => await ExecuteNavigateToSpectrometerCalibrationReferenceInputCommand(),
                CanExecuteNavigateToSpectrometerCalibrationReferenceInputCommand
            );
        }

        public override void Initialize(object navigationData)
        {
            // navigationData must be a ConnectedSpectrometer; any other type makes this cast
            // throw.
            _connectedSpectrometer = (ConnectedSpectrometer)navigationData;
            _isIntegrationTimeSettable = _connectedSpectrometer.HardwareCapabilities.IsIntegrationTimeAdjustable;

            // The properties are seeded from each stream's current Value so the page shows data
            // before the first new value is pushed.
            HardwareInfo = _connectedSpectrometer.HardwareInfo;
            HardwareStatus = _connectedSpectrometer.HardwareStatus.Value;
            BatteryStatus = _connectedSpectrometer.BatteryStatus.Value;
            CalibrationStatus = _connectedSpectrometer.CalibrationStatus.Value;
            // For example, adjustable hardware set to 0.5 shows 0.5, while fixed hardware shows
            // null whatever its settings hold.
            IntegrationTime = _isIntegrationTimeSettable ? _connectedSpectrometer.HardwareSettings.Value.IntegrationTimeInSec : (float?)null;

            // Starts as true; only the Disconnected handler sets it back to false.
            IsConnected = true;
            // Compared by reference with the manager's active device.
            IsActive = _connectedSpectrometer == _connectedSpectrometerManager.ActiveSpectrometer;
            CalibrationReferenceIdentifier = _calibrationReferenceHelper.GetSpectrometerSpecificCalibrationReferenceIdentifierForUser(_connectedSpectrometer);

            RegisterEventHandlers();
            RegisterSpectrometerEventHandlers(_connectedSpectrometer);
        }

        private void RegisterEventHandlers()
        {
            _calibrationReferenceHelper.SpectrometerSpecificCalibrationReferenceChanged += CalibrationReferenceHelper_SpectrometerSpecificCalibrationReferenceChanged;
            _connectedSpectrometerManager.ActiveSpectrometerChanged += ConnectedSpectrometerManager_ActiveSpectrometerChanged;
        }

        private void DeregisterEventHandlers()
        {
            _calibrationReferenceHelper.SpectrometerSpecificCalibrationReferenceChanged -= CalibrationReferenceHelper_SpectrometerSpecificCalibrationReferenceChanged;
            _connectedSpectrometerManager.ActiveSpectrometerChanged -= ConnectedSpectrometerManager_ActiveSpectrometerChanged;
        }

        /// <summary>
        /// The helper raises this for any spectrometer, so the reference check stops changes for
        /// other devices from overwriting this page's identifier.
        /// </summary>
        private void CalibrationReferenceHelper_SpectrometerSpecificCalibrationReferenceChanged(object sender, SpectrometerSpecificCalibrationReferenceChangedEventArgs e)
        {
            if (_connectedSpectrometer == e.Spectrometer)
            {
                CalibrationReferenceIdentifier = e.CalibrationReferenceIdentifier;
            }
        }

        /// <summary>
        /// Recomputed on every change, so this page turns inactive when another device is selected
        /// and active again when this one is chosen.
        /// </summary>
        private void ConnectedSpectrometerManager_ActiveSpectrometerChanged(object sender, ActiveSpectrometerChangedEventArgs e)
        {
            IsActive = _connectedSpectrometer == e.ActiveSpectrometer;
        }

        /// <summary>
        /// Each callback writes straight to a bindable property, and each returned handle is stored
        /// so the matching deregistration can dispose it.
        /// </summary>
        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            connectedSpectrometer.Disconnected += ConnectedSpectrometer_Disconnected;

            _hardwareStatusSubscription = connectedSpectrometer.HardwareStatus.Subscribe(
                (hardwareStatus) => HardwareStatus = hardwareStatus
            );

            _batteryStatusSubscription = connectedSpectrometer.BatteryStatus.Subscribe(
                (batteryStatus) => BatteryStatus = batteryStatus
            );

            _calibrationStatusSubscription = connectedSpectrometer.CalibrationStatus.Subscribe(
                (calibrationStatus) => CalibrationStatus = calibrationStatus
            );

            // Applies the same adjustable-or-null rule as Initialize to every later settings
            // update.
            _hardwareSettingsSubscription = connectedSpectrometer.HardwareSettings.Subscribe(
                (hardwareSettings) => IntegrationTime = _isIntegrationTimeSettable ? hardwareSettings.IntegrationTimeInSec : (float?)null
            );
        }

        /// <summary>
        /// Mirrors RegisterSpectrometerEventHandlers and relies on it having run, since the
        /// subscription fields are only assigned there.
        /// </summary>
        private void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            connectedSpectrometer.Disconnected -= ConnectedSpectrometer_Disconnected;

            _hardwareStatusSubscription.Dispose();
            _batteryStatusSubscription.Dispose();
            _calibrationStatusSubscription.Dispose();
            _hardwareSettingsSubscription.Dispose();
        }

        /// <summary>
        /// IsConnected refreshes the commands, so this single change disables disconnect, select
        /// and calibrate together.
        /// </summary>
        private void ConnectedSpectrometer_Disconnected(object sender, EventArgs e)
        {
            IsConnected = false;
        }

        /// <summary>
        /// Removes every handler and subscription added in Initialize, so the helper, the manager
        /// and the spectrometer stop calling into this view model once the page closes.
        /// </summary>
        public override void Terminate()
        {
            DeregisterEventHandlers();
            DeregisterSpectrometerEventHandlers(_connectedSpectrometer);
        }

        public HardwareInfo HardwareInfo
        {
            get => _hardwareInfo;
            set => SetProperty(ref _hardwareInfo, value);
        }

        public HardwareStatus HardwareStatus
        {
            get => _hardwareStatus;
            set => SetPropertyAndRefreshCommands(ref _hardwareStatus, value);
        }

        public BatteryStatus BatteryStatus
        {
            get => _batteryStatus;
            set => SetProperty(ref _batteryStatus, value);
        }

        public CalibrationStatus CalibrationStatus
        {
            get => _calibrationStatus;
            set => SetProperty(ref _calibrationStatus, value);
        }

        public float? IntegrationTime
        {
            get => _integrationTime;
            set => SetProperty(ref _integrationTime, value);
        }

        public bool IsConnected
        {
            get => _isConnected;
            // Uses the command-refreshing setter because the Disconnect, Select and Calibrate
            // checks all read this value.
            set => SetPropertyAndRefreshCommands(ref _isConnected, value);
        }

        public bool IsActive
        {
            get => _isActive;
            // Uses the command-refreshing setter because the Select and Calibrate checks read this
            // value.
            set => SetPropertyAndRefreshCommands(ref _isActive, value);
        }

        public string CalibrationReferenceIdentifier
        {
            get => _calibrationReferenceIdentifier;
            set => SetProperty(ref _calibrationReferenceIdentifier, value);
        }

        #region Navigate Back Command

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        #endregion

        #region Disconnect Command

        public IAppCommand DisconnectCommand { get; }

        /// <summary>
        /// Only asks the device to disconnect; the page learns the outcome through the Disconnected
        /// event, which clears IsConnected.
        /// </summary>
        private void ExecuteDisconnectCommand()
        {
            _connectedSpectrometer.Disconnect();
        }

        private bool CanExecuteDisconnectCommand()
        {
            return _connectedSpectrometer != null && IsConnected;
        }

        #endregion

        #region Select Command

        public IAppCommand SelectCommand { get; }

        private void ExecuteSelectCommand()
        {
            // IsActive isn't set here; it changes only through the ActiveSpectrometerChanged
            // handler.
            _connectedSpectrometerManager.SetActive(_connectedSpectrometer);
        }

        private bool CanExecuteSelectCommand()
        {
            return _connectedSpectrometer != null && IsConnected && !IsActive;
        }

        #endregion

        #region Calibrate Command

        public IAppCommand CalibrateCommand { get; }

        private async Task ExecuteCalibrateCommand()
        {
            // Calibration receives the same spectrometer as its navigation data and is only
            // allowed for the active, connected device.
            await _navigationService.NavigateTo<CalibrationViewModel>(_connectedSpectrometer);
        }

        private bool CanExecuteCalibrateCommand()
        {
            return _connectedSpectrometer != null && IsConnected && IsActive;
        }

        #endregion

        #region NavigateToSpectrometerCalibrationReferenceInputCommand Command

        public IAppCommand NavigateToSpectrometerCalibrationReferenceInputCommand { get; }

        private Task ExecuteNavigateToSpectrometerCalibrationReferenceInputCommand()
        {
            // Returns the navigation task without awaiting it. Only a null spectrometer blocks
            // this command, so it stays available when the device is disconnected or inactive.
            return _navigationService.NavigateTo<SpectrometerCalibrationReferenceInputViewModel>(_connectedSpectrometer);
        }

        public bool CanExecuteNavigateToSpectrometerCalibrationReferenceInputCommand()
        {
            return _connectedSpectrometer != null;
        }

        #endregion
    }
}
