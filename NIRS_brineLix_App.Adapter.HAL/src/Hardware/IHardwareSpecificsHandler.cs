using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brinelix_HAL.Devices;
using BaseModels = NIRS_brinelix_HAL.Base.Models;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    /// <summary>
    /// Holds the logic that differs by hardware driver and device; Init is called before the other
    /// members are used.
    /// </summary>
    interface IHardwareSpecificsHandler
    {
        /// <summary>
        /// Some functions contain logic which depends on the hardware driver and the Device which is used.
        /// This function initializes the handler.
        /// </summary>
        /// <returns>Initial device capabilities</returns>
        HardwareSettings Init();

        /// <summary>
        /// Flag indicating if the device has an adjustable integration time.
        /// </summary>
        bool IsIntegrationTimeAdjustable { get; }

        /// <summary>
        /// Request device settings change.
        /// </summary>
        Task<HardwareSettings> RequestSettingsChange(HardwareSettingsChangeRequest changeRequest);
    }
}
