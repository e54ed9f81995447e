/*
 * Checks, each asynchronously with a bool answer, whether the device has Bluetooth features and
 * whether Bluetooth, camera and location permissions are granted, requesting any permission not
 * yet given.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.DevicePlatform
{
    public interface IDevicePlatformHelper
    {
        Task<bool> CheckFeaturesForBluetoothAccess();

        Task<bool> CheckPermissionsForBluetoothAccessAndRequestIfNotYetGranted();

        Task<bool> CheckPermissionsForCameraAccessAndRequestIfNotYetGranted();

        Task<bool> CheckPermissionsForLocationAccessAndRequestIfNotYetGranted();
    }
}
