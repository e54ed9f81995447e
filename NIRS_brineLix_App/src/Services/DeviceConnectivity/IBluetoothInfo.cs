/*
 * Reports asynchronously whether Bluetooth is enabled on the device.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.DeviceConnectivity {

    public interface IBluetoothInfo {
        Task<bool> IsBluetoothEnabled();
    }

}
