/*
 * Lets the user view, scan or type a calibration reference identifier and save it as the user's
 * global value. The field starts from the helper's stored identifier, and a scan overwrites it
 * with the scanner service's result. Saving asks the helper to check and store the identifier, and
 * the page is left only when that call returns true. IsCheckingCalibrationReference drives the
 * shared CanExecuteCommands, so all three commands are disabled while a save is in progress.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.BarcodeScanner;
using NIRS_brineLix_Mobile.Services.Navigation;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.ViewModels
{
	public class CalibrationReferenceInputViewModel : ViewModels.Base.ViewModelBase
	{
		private readonly IBarcodeScannerService _barcodeScannerService;
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;

        private string _calibrationReferenceIdentifier;
        private bool _isCheckingCalibrationReference;

		public CalibrationReferenceInputViewModel(
            IBarcodeScannerService barcodeScannerService,
            ICalibrationReferenceHelper calibrationReferenceHelper,
            INavigationService navigationService,
            IThreadService threadService
        ) : base(navigationService, threadService)
		{
            _barcodeScannerService = barcodeScannerService;
            _calibrationReferenceHelper = calibrationReferenceHelper;

            Title = AppResources.Settings;

            // Read once here, so the field shows the stored value until the user scans or edits
            // it.
            _calibrationReferenceIdentifier = _calibrationReferenceHelper.GetGlobalCalibrationReferenceIdentifierForUser();

            ScanCodeCommand = new AppCommand(async () => await ExecuteScanCodeCommand(), CanExecuteCommands);
            SaveCommand = new AppCommand(async () => await ExecuteSaveCommand(), CanExecuteCommands);
            CancelCommand = new AppCommand(async () => await ExecuteCancelCommand(), CanExecuteCommands);
		}

		#region Properties

		public string CalibrationReferenceIdentifier
		{
			get => _calibrationReferenceIdentifier;
			set => SetProperty(ref _calibrationReferenceIdentifier, value);
		}

		public bool IsCheckingCalibrationReference
		{
			get => _isCheckingCalibrationReference;
			// Uses SetPropertyAndRefreshCommands because CanExecuteCommands reads this flag.
			set => SetPropertyAndRefreshCommands(ref _isCheckingCalibrationReference, value);
		}

#endregion

#region Commands

		#region ScanCode

		public IAppCommand ScanCodeCommand { get; }

		private async Task ExecuteScanCodeCommand()
		{
			// The scanner's result replaces the current identifier outright.
			CalibrationReferenceIdentifier = await _barcodeScannerService.ScanCode();
		}

		private bool CanExecuteCommands()
		{
			return !IsCheckingCalibrationReference;
		}

		#endregion

		#region Save

		public IAppCommand SaveCommand { get; }

		private async Task ExecuteSaveCommand()
		{
            IsCheckingCalibrationReference = true;
            
            // On false the user stays on the page with the entered identifier intact, so it can be
            // corrected and saved again.
            if (await _calibrationReferenceHelper.CheckAndStoreGlobalCalibrationReferenceIdentifierForUser(CalibrationReferenceIdentifier))
            {
                await _navigationService.NavigateBack();
            }
            
            IsCheckingCalibrationReference = false;
		}

		#endregion

		#region Cancel

		public IAppCommand CancelCommand { get; }

		/// <summary>
		/// Navigates back without calling the helper, so nothing entered here is stored.
		/// </summary>
		private Task ExecuteCancelCommand()
		{
			return _navigationService.NavigateBack();
		}

		#endregion

#endregion
	}
}
