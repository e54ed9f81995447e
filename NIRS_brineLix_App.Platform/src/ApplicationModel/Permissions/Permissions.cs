/*
 * Hands out permission wrappers for Bluetooth, camera and location while in use, each a
 * Permission<T> over a Xamarin.Essentials permission type.
 */
using NIRS_brineLix_App.Models.DevicePermission;
using NIRS_brineLix_App.Services.DevicePermission;

namespace NIRS_brineLix_App.Platform.ApplicationModel.Permissions
{
    public class Permissions : IPermissions
    {
        /// <summary>
        /// Every read builds a new wrapper. Nothing needs caching, because Permission&lt;T&gt;
        /// records requests in Preferences and creates a fresh platform permission object on each
        /// call.
        /// </summary>
        public IPermission Bluetooth => GetBluetoothPermission();

        internal static IPermission GetBluetoothPermission()
        {
            return new Permission<Bluetooth>();
        }

        public IPermission Camera => GetCameraPermission();

        internal static IPermission GetCameraPermission()
        {
            return new Permission<Xamarin.Essentials.Permissions.Camera>();
        }

        public IPermission LocationWhenInUse => GetLocationWhenInUsePermission();

        internal static IPermission GetLocationWhenInUsePermission()
        {
            return new Permission<Xamarin.Essentials.Permissions.LocationWhenInUse>();
        }
    }
}
