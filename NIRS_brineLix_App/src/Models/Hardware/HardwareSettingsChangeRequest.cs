/*
 * Asks for a change of integration time; Restore is a request with a null time, built anew on each
 * access.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public class HardwareSettingsChangeRequest
    {
        public static HardwareSettingsChangeRequest Restore => new HardwareSettingsChangeRequest(null);

        public HardwareSettingsChangeRequest(float? integrationTimeInSec)
        {
            IntegrationTimeInSec = integrationTimeInSec;
        }

        public float? IntegrationTimeInSec { get; }
    }
}
