/*
 * Exposes read-only device details as strings: Manifacturer, Model, PlatformName and
 * PlatformVersion.
 */
namespace NIRS_brineLix_App.Services.DeviceInfo {

    public interface IDeviceInfo {
        string Manifacturer { get; }
        string Model { get; }
        string PlatformName { get; }
        string PlatformVersion { get; }
    }

}
