/*
 * Adapts IBluetoothInfo's boolean Bluetooth-enabled check into a BluetoothAccessCheckResult that
 * BluetoothAccess.AreFeaturesEnabled can return directly.
 */
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Models.DeviceConnectivity;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Platform.ApplicationModel.Bluetooth
{
    using Models = NIRS_brineLix_App.Models.DevicePlatform;
    internal static class IBluetoothInfoExtensions
    {
        internal static async Task<Models.BluetoothAccessCheckResult> CheckEnabled(this IBluetoothInfo @this)
        {
            // An extension method can be called on a null receiver, so the null is rejected
            // explicitly.
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // True gives Positive, and false gives Negative with BluetoothNotEnabled.
            return await @this.IsBluetoothEnabled()
                ? Models.BluetoothAccessCheckResult.Positive()
                : Models.BluetoothAccessCheckResult.Negative(Models.UnfulfilledBluetoothAccessRequirement.BluetoothNotEnabled);
        }
    }
}
