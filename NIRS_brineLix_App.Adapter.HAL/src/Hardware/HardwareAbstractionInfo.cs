/*
 * Reports the HAL library version as a string, read from the assembly that contains SDManager.
 */
using NIRS_brineLix_App.Models.HardwareAbstraction;
using NIRS_brinelix_HAL.Manager;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    internal class HardwareAbstractionInfo : IHardwareAbstractionInfo
    {
        public string Version => typeof(SDManager).Assembly.GetName().Version.ToString();
    }
}
