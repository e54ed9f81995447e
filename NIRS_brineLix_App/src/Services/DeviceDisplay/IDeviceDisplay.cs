/*
 * Reads and sets, asynchronously, whether the device screen is kept on.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.DeviceDisplay {

    public interface IDeviceDisplay {
        Task<bool> GetKeepScreenOn();
        Task SetKeepScreenOn(bool keepScreenOn);
    }

}
