/*
 * Checks whether Bluetooth permissions are granted, requests them, and checks whether Bluetooth
 * features are enabled; each returns a BluetoothAccessCheckResult.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.DevicePlatform;

namespace NIRS_brineLix_App.Services.DevicePlatform {

    public interface IBluetoothAccess {
        Task<BluetoothAccessCheckResult> ArePermissionsGranted();
        Task<BluetoothAccessCheckResult> RequestPermissions();
        Task<BluetoothAccessCheckResult> AreFeaturesEnabled();
    }

}
