namespace NIRS_brineLix_App.Models.DevicePermission
{
    public static class PermissionStatusExtensions
    {
        public static bool IsGranted(this PermissionStatus @this) => @this == PermissionStatus.Granted;

        /// <summary>
        /// Constricted (e.g. location only while the app is in use) counts as usable access.
        /// </summary>
        public static bool IsConstrictedOrGranted(this PermissionStatus @this) =>
            @this == PermissionStatus.Constricted || @this == PermissionStatus.Granted;

        /// <summary>
        /// The states in which asking again shows no prompt; only the system settings can help.
        /// </summary>
        public static bool IsLockedOrDenied(this PermissionStatus @this) =>
            @this == PermissionStatus.Locked || @this == PermissionStatus.Denied;

        public static bool IsRejected(this PermissionStatus @this) => @this == PermissionStatus.Rejected;
    }
}
