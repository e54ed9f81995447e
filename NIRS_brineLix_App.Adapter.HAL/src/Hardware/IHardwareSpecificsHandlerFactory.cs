/*
 * Builds a hardware specifics handler for one asynchronous device, whose settings logic depends on
 * that device.
 */
using NIRS_brinelix_HAL.Devices;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    interface IHardwareSpecificsHandlerFactory
    {
        IHardwareSpecificsHandler Create(IDeviceAsync device);
    }
}
