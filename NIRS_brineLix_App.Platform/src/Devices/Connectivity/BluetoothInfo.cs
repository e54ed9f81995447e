/*
 * Reports whether the Bluetooth adapter is switched on and returns false when the system Bluetooth
 * service or its adapter is missing. The check runs synchronously and is only wrapped in a
 * completed task.
 */
using NIRS_brineLix_App.Services.DeviceConnectivity;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Platform.Devices.Connectivity
{
    public class BluetoothInfo : IBluetoothInfo
    {
        public async Task<bool> IsBluetoothEnabled()
        {
            if (Android.App.Application.Context.GetSystemService(Android.Content.Context.BluetoothService) is Android.Bluetooth.BluetoothManager bluetoothManager &&
                bluetoothManager.Adapter != null)
            {
                return await Task.FromResult(bluetoothManager.Adapter.IsEnabled);
            }

            return await Task.FromResult(false);
        }
    }
}
