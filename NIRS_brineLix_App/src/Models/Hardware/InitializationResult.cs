/*
 * Reports whether hardware initialization succeeded and whether a firmware update is needed, as
 * two independent flags.
 */
namespace NIRS_brineLix_App.Models.Hardware
{
    public class InitializationResult
    {
        public InitializationResult(bool success, bool firmwareUpdateRequired)
        {
            Success = success;
            FirmwareUpdateRequired = firmwareUpdateRequired;
        }

        public bool Success { get; }

        public bool FirmwareUpdateRequired { get; }
    }
}
