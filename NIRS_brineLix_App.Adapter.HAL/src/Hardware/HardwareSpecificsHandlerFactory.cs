/*
 * Picks the device-specific handler for a device. A device that implements IDevTriNIRSD0X gets a
 * TriNirsD0xHandler, which shares the factory's logging service. Any other device gets a
 * DefaultDeviceHandler.
 */
using NIRS_brinelix_HAL.Devices;
using NIRS_brineLix_App.Services.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    internal class HardwareSpecificsHandlerFactory : IHardwareSpecificsHandlerFactory
    {
        private readonly ILoggingService _loggingService;

        public HardwareSpecificsHandlerFactory(ILoggingService loggingService)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _loggingService = loggingService;
        }

        public IHardwareSpecificsHandler Create(IDeviceAsync device)
        {
            Preconditions.ThrowIfNull(device, nameof(device));

            // The as-cast gives null for other device types instead of throwing, which routes them
            // to the default handler.
            var triNirsD0XDevice = device as IDevTriNIRSD0X;

            if (triNirsD0XDevice == null)
            {
                return new DefaultDeviceHandler();
            }

            return new TriNirsD0xHandler(triNirsD0XDevice, _loggingService);
        }
    }
}
