using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.DevicePermission;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using PermissionStatus = NIRS_brineLix_App.Models.DevicePermission.PermissionStatus;

namespace NIRS_brineLix_App.Platform.ApplicationModel.Permissions
{
    /// <summary>
    /// Adds a "requested before" marker in Preferences to tell a first-time denial from a permanent
    /// one.
    /// </summary>
    internal class Permission<TPermission> : IPermission where TPermission : BasePlatformPermission, new()
    {
        public async Task<PermissionStatus> CheckStatus()
        {
            var permission = new TPermission();
            var status = await permission.CheckStatusAsync();

            return GetStatus(permission, status);
        }

        public async Task<PermissionStatus> Request()
        {
            var permission = new TPermission();
            var status = await permission.RequestAsync();

            // Recorded after the request so a later Denied can be refined to DeniedForever or
            // RationaleNeeded.
            MarkAsRequested(permission);

            return GetStatus(permission, status);
        }

        private static void MarkAsRequested(TPermission permission)
        {
            foreach (var p in permission.RequiredPermissions)
            {
                // Only the key's presence matters; the value is never read.
                Preferences.Set(p.androidPermission, "");
            }
        }

        private static PermissionStatus GetStatus(TPermission permission, Xamarin.Essentials.PermissionStatus status)
        {
            return status switch
            {
                // when not disabled, then it is granted
                Xamarin.Essentials.PermissionStatus.Granted => PermissionStatus.Granted,
                // if setting something we don't understand, request again
                Xamarin.Essentials.PermissionStatus.Unknown => PermissionStatus.Unknown,
                Xamarin.Essentials.PermissionStatus.Restricted => PermissionStatus.Restricted,
                // we don't want to manually detect if disabled
                Xamarin.Essentials.PermissionStatus.Disabled => PermissionStatus.Unavailable,
                // if denied, then check if we have requested it to determine if it is denied or just not granted
                Xamarin.Essentials.PermissionStatus.Denied => RefinePermissionStatusDenied(permission),
                _ => PermissionStatus.Unknown
            };
        }

        /// <summary>
        /// Denied before any recorded request means the user was never asked, so it is reported as
        /// Unknown.
        /// </summary>
        private static PermissionStatus RefinePermissionStatusDenied(TPermission permission)
        {
            // if permission was requested once, then that means it was denied
            if (!CheckAlreadyRequested(permission))
            {
                return PermissionStatus.Unknown;
            }

            // check if we should show UI explaining why the permission is needed
            return !permission.ShouldShowRationale() ? PermissionStatus.DeniedForever : PermissionStatus.RationaleNeeded;
        }

        /// <summary>
        /// All required Android permissions must be marked; one missing marker counts as never
        /// requested.
        /// </summary>
        private static bool CheckAlreadyRequested(TPermission permission)
        {
            return permission.RequiredPermissions.All(p => Preferences.ContainsKey(p.androidPermission));
        }
    }
}
