/*
 * Exposes the app's name, version and build strings, plus settings and version-tracking actions.
 */
namespace NIRS_brineLix_App.Services.AppInfo {

    public interface IAppInfo {
        string Name { get; }
        string Version { get; }
        string Build { get; }
        void ShowSettings();
        void TrackVersion();
    }

}
