/*
 * Registers the platform implementations of the app's service interfaces into a ContainerBuilder,
 * each as a singleton. This covers app info, language, authentication, Bluetooth, browser,
 * display, device info, email, file system, location, threading, network, permissions, preferences
 * and secure storage. RegisterTo is the only member, and it must run on the builder before the
 * container is built for these interfaces to resolve.
 */
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Platform.ApplicationModel;
using NIRS_brineLix_App.Platform.ApplicationModel.Bluetooth;
using NIRS_brineLix_App.Platform.ApplicationModel.Permissions;
using NIRS_brineLix_App.Platform.Authentication;
using NIRS_brineLix_App.Platform.Devices;
using NIRS_brineLix_App.Platform.Devices.Connectivity;
using NIRS_brineLix_App.Platform.Devices.Sensors;
using NIRS_brineLix_App.Platform.Storage;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.Services.DeviceApplications;
using NIRS_brineLix_App.Services.DeviceConnectivity;
using NIRS_brineLix_App.Services.DeviceDisplay;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.Services.DevicePermission;
using NIRS_brineLix_App.Services.DevicePlatform;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.Geolocator;
using NIRS_brineLix_App.Services.Preferences;
using NIRS_brineLix_App.Services.SecureStorage;
using NIRS_brineLix_App.Services.Thread;

namespace NIRS_brineLix_App.Platform.IoC {
    public class Dependencies : IDependencies {
        public void RegisterTo(ContainerBuilder builder) {
            // The first type argument is the concrete class and the later ones are the interfaces
            // it is resolved by, and the calls are chained on the returned builder. As singletons,
            // one instance per registration is shared by every consumer, so these classes must not
            // keep per-caller state.
            builder.RegisterSingleton<ApplicationModel.AppInfo, IAppInfo>()
            .RegisterSingleton<ApplicationModel.AppLanguage, Services.Culture.IAppLanguage>()
            .RegisterSingleton<Authenticator, IAuthenticator>()
            .RegisterSingleton<BluetoothInfo, IBluetoothInfo>()
            .RegisterSingleton<BluetoothAccess, IBluetoothAccess>()
            .RegisterSingleton<ApplicationModel.Browser, IBrowser>()
            .RegisterSingleton<Devices.DeviceDisplay, IDeviceDisplay>()
            .RegisterSingleton<Devices.DeviceInfo, IDeviceInfo>()
            .RegisterSingleton<ApplicationModel.Email, IEmail>()
            .RegisterSingleton<FileSystemInfo, IFileSystemInfo>()
            .RegisterSingleton<Devices.Sensors.Geolocator, IGeolocator>()
            .RegisterSingleton<MainThread, IMainThread, IThreadService>()
            .RegisterSingleton<NetworkInfo, INetworkInfo>()
            .RegisterSingleton<ApplicationModel.Permissions.Permissions, IPermissions>()
            .RegisterSingleton<Storage.Preferences, IPreferences>()
            .RegisterSingleton<Storage.SecureStorage, ISecureStorage>()
            ;
        }
    }
}
