/*
 * Asynchronous barcode scanning: ScanCode yields a string, and SetResult accepts one.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.Services.BarcodeScanner
{
    public interface IBarcodeScannerService
    {
        Task<string> ScanCode();

        Task SetResult(string scanResult);
    }
}
