/*
 * Gates Bluetooth, camera and location use on the device's feature and permission state, asking
 * the user where needed. Each method returns true only when access is available. It checks the
 * current state first and requests permission only when that state still allows a prompt. When
 * access is missing, the user sees a message. For location, the user can instead open settings or
 * turn the geolocator off in the app settings.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.DevicePermission;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Selection;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.DevicePlatform;
using NIRS_brineLix_App.Services.DevicePermission;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.AlertOption;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.DevicePlatform
{
    public class DevicePlatformHelper : IDevicePlatformHelper
    {
        private readonly IAppInfo _appInfo;
        private readonly IBluetoothAccess _bluetoothAccess;
        private readonly IPermissions _permissions;
        private readonly IUserAppSettingsManager _userAppSettingsManager;
        private readonly IUserInteractionService _userInteractionService;

        public DevicePlatformHelper(IAppInfo appInfo, IBluetoothAccess bluetoothAccess, IPermissions permissions, IUserAppSettingsManager userAppSettingsManager, IUserInteractionService userInteractionService)
        {
            _appInfo = appInfo;
            _bluetoothAccess = bluetoothAccess;
            _permissions = permissions;
            _userAppSettingsManager = userAppSettingsManager;
            _userInteractionService = userInteractionService;
        }

        public async Task<bool> CheckFeaturesForBluetoothAccess()
        {
            // Features are only checked, never requested. The message describes the unfulfilled
            // requirement that the state reports.
            var bluetoothFeatureState = await _bluetoothAccess.AreFeaturesEnabled();

            if (bluetoothFeatureState.AreRequirementsFullfilled)
            {
                return true;
            }

            var message = bluetoothFeatureState.UnfulfilledRequirement.GetMessage();
            await _userInteractionService.ShowMessage(message, UserOption.Continue);
            return false;
        }

        public async Task<bool> CheckPermissionsForBluetoothAccessAndRequestIfNotYetGranted()
        {
            // An already granted state returns at once without prompting. Otherwise the request
            // result decides, and a message is shown only when it fails.
            if ((await _bluetoothAccess.ArePermissionsGranted()).AreRequirementsFullfilled)
            {
                return true;
            }

            var bluetoothAccessState = await _bluetoothAccess.RequestPermissions();

            if (!bluetoothAccessState.AreRequirementsFullfilled)
            {
                var message = bluetoothAccessState.UnfulfilledRequirement.GetMessage();
                await _userInteractionService.ShowMessage(message, UserOption.Continue);
            }
            return bluetoothAccessState.AreRequirementsFullfilled;
        }

        public async Task<bool> CheckPermissionsForCameraAccessAndRequestIfNotYetGranted()
        {
            IPermission cameraPermission = _permissions.Camera;
            PermissionStatus permissionState = await cameraPermission.CheckStatus();

            // Constricted access counts as success, just like full permission.
            if (permissionState.IsConstrictedOrGranted())
            {
                return true;
            }

            // A locked or denied state gets an explanatory message and no request, so no system
            // prompt appears in that case.
            if (permissionState.IsLockedOrDenied())
            {
                var message = new Message(AppResources.CameraPermissionMissingTitle, AppResources.CameraPermissionMissingBody);
                await _userInteractionService.ShowMessage(message, UserOption.Continue);
                return false;
            }

            var result = await cameraPermission.Request();
            return result.IsConstrictedOrGranted();
        }

        public async Task<bool> CheckPermissionsForLocationAccessAndRequestIfNotYetGranted()
        {
            IPermission locationPermission = _permissions.LocationWhenInUse;
            PermissionStatus permissionState = await locationPermission.CheckStatus();

            if (permissionState.IsConstrictedOrGranted())
            {
                return true;
            }

            if (permissionState.IsLockedOrDenied())
            {
                var selection = new StringBasedSelection<AlertOption>(alertOption => alertOption.ToString(), AlertOption.Yes, AlertOption.No, AlertOption.Disable);
                var selectedOption = await _userInteractionService.ShowSelectionOptions(AppResources.PermissionForGPSHasNotBeenGiven, selection);
                // Dismissing the selection without a result is handled like No.
                if (!selectedOption.HasResult || AlertOption.No.Equals(selectedOption.Result))
                {
                    return false;
                }

                // Yes opens the app's settings page and Disable turns the geolocator off. Both
                // still return false, because permission is not granted at this point.
                if (AlertOption.Yes.Equals(selectedOption.Result))
                {
                    _appInfo.ShowSettings();
                }
                else if (AlertOption.Disable.Equals(selectedOption.Result))
                {
                    _userAppSettingsManager.IsGeolocatorActive = false;
                }

                return false;
            }

            // A rejected state shows the missing-GPS message but, unlike the locked or denied
            // case, still goes on to request the permission.
            if (permissionState.IsRejected())
            {
                var message = new Message(AppResources.No_GPS, AppResources.PermissionForGPSHasNotBeenGiven);
                await _userInteractionService.ShowMessage(message, UserOption.Continue);
            }

            // The request result decides the return value by the same constricted-or-granted rule
            // as the initial check.
            var result = await locationPermission.Request();
            return result.IsConstrictedOrGranted();
        }
    }
}
