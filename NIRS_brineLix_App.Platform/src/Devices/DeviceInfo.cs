/*
 * Exposes device details from Xamarin.Essentials DeviceInfo behind IDeviceInfo, with each property
 * forwarding to the library on every read.
 */
using NIRS_brineLix_App.Services.DeviceInfo;
using Xamarin.Essentials;
using XamarinDeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace NIRS_brineLix_App.Platform.Devices {
    public class DeviceInfo : IDeviceInfo {
        public string Manifacturer {
            get => XamarinDeviceInfo.Manufacturer;
        }

        public string Model {
            get => XamarinDeviceInfo.Model;
        }

        public string PlatformName {
            // The platform value is turned into text with ToString, so callers get the platform's
            // name as a string.
            get => XamarinDeviceInfo.Platform.ToString();
        }

        public string PlatformVersion {
            get => XamarinDeviceInfo.VersionString;
        }
    }
}
