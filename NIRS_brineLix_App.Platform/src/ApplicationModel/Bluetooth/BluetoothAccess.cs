/*
 * Turns permission status and device feature state into BluetoothAccessCheckResult values for
 * Bluetooth use. Both permission methods go through the same Permission property, so checking and
 * requesting always target the same permission. AreFeaturesEnabled checks Bluetooth first, then
 * location, and stops at the first requirement that is not met. The three injected dependencies
 * are checked for null once, in the constructor.
 */
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Models.DevicePermission;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.Services.DevicePermission;
using NIRS_brineLix_App.Services.Geolocator;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Platform.ApplicationModel.Bluetooth
{
    using Models = NIRS_brineLix_App.Models.DevicePlatform;
    using Services = NIRS_brineLix_App.Services.DevicePlatform;
    /// <inheritdoc />
    public class BluetoothAccess : Services.IBluetoothAccess
    {
        private readonly IBluetoothInfo _bluetoothInfo;

        private readonly IGeolocator _geolocator;

        private readonly IPermissions _permissions;

        /// <inheritdoc />
        public async Task<Models.BluetoothAccessCheckResult> ArePermissionsGranted()
        {
            PermissionStatus status = await Permission.CheckStatus();
            // A denial is reported as LocationAccessNotPermitted whichever permission Permission
            // selected, including the Bluetooth one.
            return status.IsGranted()
                ? Models.BluetoothAccessCheckResult.Positive()
                : Models.BluetoothAccessCheckResult.Negative(Models.UnfulfilledBluetoothAccessRequirement.LocationAccessNotPermitted);
        }

        /// <inheritdoc />
        public async Task<Models.BluetoothAccessCheckResult> RequestPermissions()
        {
            PermissionStatus status = await Permission.Request();
            // Uses Request rather than CheckStatus but maps the returned status in the same way as
            // ArePermissionsGranted.
            return status.IsGranted()
                ? Models.BluetoothAccessCheckResult.Positive()
                : Models.BluetoothAccessCheckResult.Negative(Models.UnfulfilledBluetoothAccessRequirement.LocationAccessNotPermitted);
        }

        /// <inheritdoc />
        public async Task<Models.BluetoothAccessCheckResult> AreFeaturesEnabled()
        {
            Models.BluetoothAccessCheckResult bluetoothResult = await _bluetoothInfo.CheckEnabled();
            // If Bluetooth is off, its negative result is returned unchanged and location is never
            // queried, so only one unmet requirement is reported.
            if (!bluetoothResult.AreRequirementsFullfilled)
            {
                return bluetoothResult;
            }
            else if (await _geolocator.IsLocationEnabled() == false)
            {
                // Reached only when Bluetooth is enabled and location is reported as disabled.
                return Models.BluetoothAccessCheckResult.Negative(Models.UnfulfilledBluetoothAccessRequirement.LocationNotEnabled);
            }
            // Positive only when Bluetooth and location are both enabled.
            return Models.BluetoothAccessCheckResult.Positive();
        }

        /// <summary>
        /// Initializes a new <see cref="BluetoothAccess"/> instance.
        /// </summary>
        /// <param name="bluetoothInfo">The injected <see cref="IBluetoothInfo"/> dependency.</param>
        /// <param name="geolocator">The injected <see cref="IGeolocator"/> dependency.</param>
        /// <param name="permissions">The injected <see cref="IPermissions"/> dependency.</param>
        /// <exception cref="ArgumentNullException">One or more parameters are null.</exception>
        public BluetoothAccess(IBluetoothInfo bluetoothInfo, IGeolocator geolocator, IPermissions permissions)
        {
            // Any null argument throws before a field is assigned, so the readonly fields are
            // never null once construction succeeds.
            Preconditions.ThrowIfNull(bluetoothInfo, nameof(bluetoothInfo));
            Preconditions.ThrowIfNull(geolocator, nameof(geolocator));
            Preconditions.ThrowIfNull(permissions, nameof(permissions));

            _bluetoothInfo = bluetoothInfo;
            _geolocator = geolocator;
            _permissions = permissions;
        }

        /// <summary>
        /// Evaluated on every access. When Build.HasApiLevelS is true it returns
        /// _permissions.Bluetooth, otherwise _permissions.LocationWhenInUse.
        /// </summary>
        private IPermission Permission =>
            Build.HasApiLevelS ? _permissions.Bluetooth : _permissions.LocationWhenInUse;
    }
}
