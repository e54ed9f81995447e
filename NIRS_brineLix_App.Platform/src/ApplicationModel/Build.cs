using Android.OS;

namespace NIRS_brineLix_App.Platform.ApplicationModel
{
    /// <summary>
    /// Helper class taken from https://github.com/xamarin/Essentials/blob/main/Xamarin.Essentials/ApiLevelHelper.Android.cs, because
    /// there is currently no known possibility for a Xamarin.Essentials.Permissions.BasePlatformPermission subclass to
    /// get its Android API Level.
    /// </summary>
    internal static class Build
    {
        /// <summary>
        /// API level 31 and above use the runtime Bluetooth connect and scan permissions.
        /// </summary>
        public static bool HasApiLevelS => (int)Android.OS.Build.VERSION.SdkInt >= 31;
    }
}
