/*
 * Reads and writes the keep-screen-on flag through Xamarin.Essentials, running each access on the
 * main thread so that callers on any thread can await it.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Services.DeviceDisplay;
using Xamarin.Essentials;

namespace NIRS_brineLix_App.Platform.Devices {
    public class DeviceDisplay : IDeviceDisplay {
        public async Task<bool> GetKeepScreenOn() {
            return await MainThread.InvokeOnMainThreadAsync(() => Xamarin.Essentials.DeviceDisplay.KeepScreenOn);
        }

        public async Task SetKeepScreenOn(bool keepScreenOn) {
            await MainThread.InvokeOnMainThreadAsync(() => Xamarin.Essentials.DeviceDisplay.KeepScreenOn = keepScreenOn);
        }
    }
}
