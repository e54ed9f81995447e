/*
 * Drives the barcode scanning page. Scanning is switched on when the page is initialized and
 * switched off when a code is read, cancelled or the back button is pressed. In each case the
 * outcome is handed to the barcode scanner service through SetResult.
 */
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.BarcodeScanner;
using NIRS_brineLix_Mobile.Services.Navigation;
using System.Threading.Tasks;
using ZXing;

namespace NIRS_brineLix_Mobile.ViewModels
{
	public class BarcodeScannerViewModel : ViewModels.Base.ViewModelBase
	{
		private readonly IBarcodeScannerService _barcodeScannerService;

		private bool _isScanning;

		public BarcodeScannerViewModel(IBarcodeScannerService barcodeScannerService, INavigationService navigationService, IThreadService threadService) : base(navigationService, threadService)
		{
            _barcodeScannerService = barcodeScannerService;

            IsAppBarEnabled = false;
            ShowHomeButton = false;

            ScanResultCommand = new AppCommand<Result>(ExecuteScanResultCommand);
            CancelScanCommand = new AppCommand(ExecuteCancelScanCommand);
		}

		public override Task InitializeAsync(object navigationData)
		{
            IsScanning = true;
            
            return Task.CompletedTask;
		}

		#region Properties

		public bool IsScanning
		{
			get => _isScanning;
			set => SetProperty(ref _isScanning, value);
		}

#endregion

#region Commands

		#region ScanResult

		public IAppCommand ScanResultCommand { get; }

		private void ExecuteScanResultCommand(Result result)
		{
            // Scanning is turned off before the result is handed on, and only the decoded Text of
            // the ZXing result is passed to the service.
            IsScanning = false;

            _barcodeScannerService.SetResult(result.Text);
		}

		#endregion

		#region Cancel

		public IAppCommand CancelScanCommand { get; }

		private void ExecuteCancelScanCommand()
		{
            IsScanning = false;

            // Cancelling reports an empty string in place of scanned text.
            _barcodeScannerService.SetResult("");
		}

		#endregion

#endregion

		/// <summary>
		/// Back goes through the same cancel path, so the service still receives a result, and
		/// returning true marks the press as handled.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			CancelScanCommand.Execute(null);
			
			return true;
		}
	}
}
