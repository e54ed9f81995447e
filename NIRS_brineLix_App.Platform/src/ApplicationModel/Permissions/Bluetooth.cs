/*
 * Declares which Android permissions Bluetooth access needs, chosen by API level through the local
 * Build helper, which the alias picks over Android.OS.Build.
 */
using Android;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using Build = NIRS_brineLix_App.Platform.ApplicationModel.Build;

namespace NIRS_brineLix_App.Platform.ApplicationModel.Permissions
{
    // ADAPTED FROM https://github.com/xamarin/Essentials/blob/main/Xamarin.Essentials/Permissions/Permissions.android.cs

    internal class Bluetooth : BasePlatformPermission
    {
        public const string Permission_BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
        public const string Permission_BluetoothScan = "android.permission.BLUETOOTH_SCAN";

        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                // On API 31 and above (HasApiLevelS checks SdkInt >= 31), connect and scan are
                // runtime permissions that the user must grant.
                if (Build.HasApiLevelS)
                    return new[]
                    {
                        (Permission_BluetoothConnect, true),
                        (Permission_BluetoothScan, true)
                    };

                // Below API 31, the legacy Bluetooth and BluetoothAdmin permissions are marked as
                // not runtime, because the manifest grants them at install.
                return new[]
                {
                    (Manifest.Permission.Bluetooth, false),
                    (Manifest.Permission.BluetoothAdmin, false)
                };
            }
        }
    }
}
