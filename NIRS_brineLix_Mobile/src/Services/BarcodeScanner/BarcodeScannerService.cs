/*
 * Runs a camera barcode scan as an awaitable call: ScanCode checks camera permission, opens the
 * scanner page and waits on a TaskCompletionSource that SetResult completes before navigating
 * back. Without permission it returns null and does not navigate.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Helpers.DevicePlatform;
using NIRS_brineLix_App.UX.Services.UserInteraction;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels;

namespace NIRS_brineLix_Mobile.Services.BarcodeScanner
{
    public class BarcodeScannerService : IBarcodeScannerService
    {
        private readonly IDevicePlatformHelper _devicePlatformHelper;
        private readonly INavigationService _navigationService;
        private readonly IUserInteractionService _userInteractionService;

        private TaskCompletionSource<string> _scanTask;

        public BarcodeScannerService(IDevicePlatformHelper devicePlatformHelper, INavigationService navigationService, IUserInteractionService userInteractionService)
        {
            _devicePlatformHelper = devicePlatformHelper;
            _navigationService = navigationService;
            _userInteractionService = userInteractionService;
        }

        public async Task<string> ScanCode()
        {
            return await _devicePlatformHelper.CheckPermissionsForCameraAccessAndRequestIfNotYetGranted()
                ? await UseBarcodeScanner()
                : null;
        }

        private async Task<string> UseBarcodeScanner()
        {
            // Created before navigating, so a result set while the scanner page opens is not lost;
            // the await below lasts until SetResult is called.
            _scanTask = new TaskCompletionSource<string>();
            await _navigationService.NavigateTo<BarcodeScannerViewModel>();
            string result = await _scanTask.Task;
            _scanTask = null;
            return result;
        }

        public Task SetResult(string scanResult)
        {
            // Ignores results when no scan is waiting or one was already delivered, so repeated
            // scan events complete the task and navigate back only once.
            if (_scanTask is null || _scanTask.Task.IsCompleted) return Task.CompletedTask;

            _scanTask.SetResult(scanResult);

            return _navigationService.NavigateBack();
        }
    }
}
