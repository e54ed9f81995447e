/*
 * Exposes the app's name, version string and build string, read live from Xamarin.Essentials, and
 * passes requests to open the system settings page or start version tracking on to it.
 */
using NIRS_brineLix_App.Services.AppInfo;

namespace NIRS_brineLix_App.Platform.ApplicationModel
{
    public class AppInfo : IAppInfo
    {
        public string Name => Xamarin.Essentials.AppInfo.Name;
        public string Version => Xamarin.Essentials.AppInfo.VersionString;
        public string Build => Xamarin.Essentials.AppInfo.BuildString;

        public void ShowSettings()
        {
            Xamarin.Essentials.AppInfo.ShowSettingsUI();
        }

        public void TrackVersion()
        {
            Xamarin.Essentials.VersionTracking.Track();
        }
    }
}
