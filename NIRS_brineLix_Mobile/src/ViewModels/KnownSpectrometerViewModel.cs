/*
 * Backs a settings page for one stored spectrometer: it receives the spectrometer as navigation
 * data, shows whether it is the default and which calibration reference applies, and lets the user
 * change the default, open calibration reference input, or delete the spectrometer. Initialize
 * loads this state and subscribes to calibration reference changes, and Terminate has to be called
 * to unsubscribe again. The default flag is written back to the known spectrometer manager as a
 * hardware identifier. Deletion is blocked while a spectrometer with equal hardware info is
 * connected.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Events.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class KnownSpectrometerViewModel : ViewModelBase
    {
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IKnownSpectrometerManager _knownSpectrometerManager;
        private KnownSpectrometer _knownSpectrometer;
        private bool _isDefaultSpectrometer;
        private string _calibrationReferenceIdentifier;

        public KnownSpectrometerViewModel(ICalibrationReferenceHelper calibrationReferenceHelper,
                                          IConnectedSpectrometerManager connectedSpectrometerManager,
                                          IKnownSpectrometerManager knownSpectrometerManager,
                                          INavigationService navigationService,
                                          IThreadService threadService)
            : base(navigationService, threadService)
        {
            _calibrationReferenceHelper = calibrationReferenceHelper;
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _knownSpectrometerManager = knownSpectrometerManager;

            Title = AppResources.Settings;

            // The commands are built here, but their CanExecute checks read KnownSpectrometer,
            // which stays null until Initialize runs, so removal and calibration navigation start
            // disabled.
            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            RemoveSpectrometerCommand = new AppCommand(async () => await ExecuteRemoveSpectrometerCommand(), CanExecuteRemoveSpectrometerCommand);
            NavigateToSpectrometerCalibrationReferenceInputCommand = new AppCommand(async () => await ExecuteNavigateToSpectrometerCalibrationReferenceInputCommand(), CanExecuteNavigateToSpectrometerCalibrationReferenceInputCommand);
        }

        #region Initialization
        public override void Initialize(object navigationData)
        {
            // navigationData must be a KnownSpectrometer; any other type makes this cast throw
            // InvalidCastException.
            KnownSpectrometer = (KnownSpectrometer) navigationData;
            IsDefaultSpectrometer = _knownSpectrometerManager.IsDefaultSpectrometer(KnownSpectrometer);
            CalibrationReferenceIdentifier = _calibrationReferenceHelper.GetSpectrometerSpecificCalibrationReferenceIdentifierForUser(KnownSpectrometer);

            // Subscribing only after the spectrometer is loaded means an event arriving now is
            // compared against the shown spectrometer, not against null.
            RegisterEventHandlers();
        }

        private void RegisterEventHandlers()
        {
            _calibrationReferenceHelper.SpectrometerSpecificCalibrationReferenceChanged += CalibrationReferenceHelper_SpectrometerSpecificCalibrationReferenceChanged;
        }

        private void DeregisterEventHandlers()
        {
            _calibrationReferenceHelper.SpectrometerSpecificCalibrationReferenceChanged -= CalibrationReferenceHelper_SpectrometerSpecificCalibrationReferenceChanged;
        }

        /// <summary>
        /// The event names the spectrometer it concerns, so the identifier shown here is replaced
        /// only when that spectrometer is the one on this page, compared with ==.
        /// </summary>
        private void CalibrationReferenceHelper_SpectrometerSpecificCalibrationReferenceChanged(object sender, SpectrometerSpecificCalibrationReferenceChangedEventArgs e)
        {
            if (KnownSpectrometer == e.Spectrometer)
            {
                CalibrationReferenceIdentifier = e.CalibrationReferenceIdentifier;
            }
        }

        /// <summary>
        /// Without this the helper keeps a reference to this view model through the handler, and it
        /// goes on reacting to calibration reference changes after the page is left.
        /// </summary>
        public override void Terminate()
        {
            DeregisterEventHandlers();
        }
        #endregion

        #region Properties
        public KnownSpectrometer KnownSpectrometer
        {
            get => _knownSpectrometer;
            // The refreshing setter is used because both CanExecute checks read this property.
            set => SetPropertyAndRefreshCommands(ref _knownSpectrometer, value);
        }

        public bool IsDefaultSpectrometer
        {
            get => _isDefaultSpectrometer;
            // The callback mirrors the flag into the manager: true stores this spectrometer's
            // hardware identifier as the default, and false stores null. Unticking therefore
            // leaves no default at all rather than choosing another spectrometer.
            set => SetProperty(ref _isDefaultSpectrometer, value, () => _knownSpectrometerManager.HardwareIdentifierOfDefaultSpectrometer = value ? KnownSpectrometer.HardwareInfo.HardwareIdentifier : null);
        }

        public string CalibrationReferenceIdentifier
        {
            get => _calibrationReferenceIdentifier;
            set => SetProperty(ref _calibrationReferenceIdentifier, value);
        }
        #endregion

        #region Commands
        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }
        
        public IAppCommand RemoveSpectrometerCommand { get; }

        private async Task ExecuteRemoveSpectrometerCommand()
        {
            // Clearing the default first keeps the manager from naming a hardware identifier whose
            // spectrometer is about to be deleted.
            if (IsDefaultSpectrometer)
            {
                _knownSpectrometerManager.HardwareIdentifierOfDefaultSpectrometer = null;
            }
            
            // The deletion runs on the main thread and is awaited, so navigation back happens only
            // after it has finished.
            await _threadService.InvokeOnMainThreadAsync(() => _knownSpectrometerManager.DeleteKnownSpectrometer(KnownSpectrometer));
            await _navigationService.NavigateBack();
        }

        private bool CanExecuteRemoveSpectrometerCommand()
        {
            // Removal is allowed only while no connected spectrometer has equal HardwareInfo. For
            // example, if this device appears in ConnectedSpectrometers, Any returns true, the
            // comparison with false fails, and the command is disabled.
            return KnownSpectrometer != null && _connectedSpectrometerManager.ConnectedSpectrometers.Any(connectedSpectrometer => connectedSpectrometer.HardwareInfo == KnownSpectrometer.HardwareInfo) == false;
        }

        public IAppCommand NavigateToSpectrometerCalibrationReferenceInputCommand { get; }

        private Task ExecuteNavigateToSpectrometerCalibrationReferenceInputCommand()
        {
            // The spectrometer itself is passed as navigation data, so the input page works on the
            // same device shown here.
            return _navigationService.NavigateTo<SpectrometerCalibrationReferenceInputViewModel>(KnownSpectrometer);
        }

        public bool CanExecuteNavigateToSpectrometerCalibrationReferenceInputCommand()
        {
            return KnownSpectrometer != null;
        }
        #endregion
    }
}
