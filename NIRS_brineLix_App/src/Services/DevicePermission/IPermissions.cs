/*
 * Groups the Bluetooth, camera and location-when-in-use permissions, each as an IPermission.
 */
using NIRS_brineLix_App.Models.DevicePermission;

namespace NIRS_brineLix_App.Services.DevicePermission {

    public interface IPermissions {
        IPermission Bluetooth { get; }
        IPermission Camera { get; }
        IPermission LocationWhenInUse { get; }
    }

}
