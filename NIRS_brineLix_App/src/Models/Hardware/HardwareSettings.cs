/*
 * Carries the device integration time in seconds; Unknown builds a fresh instance holding NaN.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public class HardwareSettings
    {
        public static HardwareSettings Unknown => new HardwareSettings(float.NaN);

        public HardwareSettings(float integrationTimeInSec)
        {
            IntegrationTimeInSec = integrationTimeInSec;
        }

        public float IntegrationTimeInSec { get; }
    }
}
