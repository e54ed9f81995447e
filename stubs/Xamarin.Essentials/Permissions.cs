// Stand-in for Xamarin.Essentials.Permissions: Android's runtime grants kept per permission in a preferences file
// of the data folder; a request is granted. Install-time permissions count as granted, as on Android.
using System.Linq;
using System.Threading.Tasks;
using Android;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public class PermissionException : System.UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }

    public static class Permissions
    {
        private const string SharedName = "android.permissions";

        public abstract class BasePlatformPermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions { get; }

            public virtual Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(RuntimePermissions().All(p => Preferences.Get(p, false, SharedName))
                    ? PermissionStatus.Granted
                    : PermissionStatus.Denied);

            public virtual Task<PermissionStatus> RequestAsync()
            {
                foreach (var permission in RuntimePermissions())
                    Preferences.Set(permission, true, SharedName);
                return CheckStatusAsync();
            }

            // Requests are never denied here, so there is never a denial to explain.
            public virtual bool ShouldShowRationale() => false;

            private string[] RuntimePermissions() =>
                (RequiredPermissions ?? new (string, bool)[0]).Where(p => p.isRuntime).Select(p => p.androidPermission).ToArray();
        }

        public class Camera : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new[] { (Manifest.Permission.Camera, true) };
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new[] { (Manifest.Permission.AccessCoarseLocation, true), (Manifest.Permission.AccessFineLocation, true) };
        }
    }
}
