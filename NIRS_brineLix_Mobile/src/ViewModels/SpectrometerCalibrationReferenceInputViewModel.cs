/*
 * Lets the user type, scan or keep a calibration reference identifier for one known spectrometer.
 * The spectrometer arrives as navigation data, and the identifier already stored for it is loaded
 * at initialization. Saving hands the identifier to the calibration reference helper to check and
 * store, and leaves the page only if that succeeds. While the check runs, all three commands are
 * disabled through the IsCheckingCalibrationReference flag.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.BarcodeScanner;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class SpectrometerCalibrationReferenceInputViewModel : ViewModelBase
    {
		// Private variables

		private readonly IBarcodeScannerService _barcodeScannerService;
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;

        private KnownSpectrometer _knownSpectrometer;
        private string _calibrationReferenceIdentifier;
        /// <summary>
        /// True only while ExecuteSaveCommand awaits the helper; its setter refreshes the commands
        /// so CanExecuteCommands can refuse them during that time.
        /// </summary>
        private bool _isCheckingCalibrationReference;

		

		// Constructors

		public SpectrometerCalibrationReferenceInputViewModel(IBarcodeScannerService barcodeScannerService, ICalibrationReferenceHelper calibrationReferenceHelper,
															  INavigationService navigationService, IThreadService threadService) : base(navigationService, threadService)
		{
            _barcodeScannerService = barcodeScannerService;
            _calibrationReferenceHelper = calibrationReferenceHelper;

            Title = AppResources.Settings;

            ScanCodeCommand = new AppCommand(async () => await ExecuteScanCodeCommand(), CanExecuteCommands);
			SaveCommand = new AppCommand(async () => await ExecuteSaveCommand(), CanExecuteCommands);
            CancelCommand = new AppCommand(async () => await ExecuteCancelCommand(), CanExecuteCommands);
        }



		// Application lifecycle

        public override void Initialize(object navigationData)
        {
            // navigationData must be a KnownSpectrometer; the cast throws for any other type.
            KnownSpectrometer = (KnownSpectrometer) navigationData;
            // Pre-fills the field with the identifier stored for this user and spectrometer, which
            // the user may then overwrite.
            CalibrationReferenceIdentifier = _calibrationReferenceHelper.GetSpectrometerSpecificCalibrationReferenceIdentifierForUser(KnownSpectrometer);
        }



        // Properties

        public KnownSpectrometer KnownSpectrometer
        {
            get => _knownSpectrometer;
            set => SetPropertyAndRefreshCommands(ref _knownSpectrometer, value);
        }

        public string CalibrationReferenceIdentifier
        {
            get => _calibrationReferenceIdentifier;
            set => SetProperty(ref _calibrationReferenceIdentifier, value);
        }

        public bool IsCheckingCalibrationReference
        {
            get => _isCheckingCalibrationReference;
            set => SetPropertyAndRefreshCommands(ref _isCheckingCalibrationReference, value);
        }
		
		
		
		// Commands

		public IAppCommand ScanCodeCommand { get; }

        private async Task ExecuteScanCodeCommand()
		{
			// The scan result replaces whatever was typed, with no check here; checking happens
			// only on save.
			CalibrationReferenceIdentifier = await _barcodeScannerService.ScanCode();
		}

		private bool CanExecuteCommands()
		{
            return !IsCheckingCalibrationReference;
		}

        public IAppCommand SaveCommand { get; }

        private async Task ExecuteSaveCommand()
        {
            // Set before the await, so a second tap on Save, Scan or Cancel is refused while the
            // check is in progress.
            IsCheckingCalibrationReference = true;
   
            bool success = await _calibrationReferenceHelper.CheckAndStoreSpectrometerSpecificCalibrationReferenceIdentifierForUser(CalibrationReferenceIdentifier, KnownSpectrometer);

            if (success)
            {
                // On failure the page stays open with the identifier as entered, so it can be
                // corrected and saved again.
                await _navigationService.NavigateBack();                    
            }            
            
            // Also runs after a successful navigation back, and re-enables the commands on this
            // instance.
            IsCheckingCalibrationReference = false;
        }

        public bool CanExecuteSaveCommand()
        {
            return KnownSpectrometer != null;
        }
        
		
		public IAppCommand CancelCommand { get; }

		private Task ExecuteCancelCommand()
		{
			return _navigationService.NavigateBack();
		}
	}
}
