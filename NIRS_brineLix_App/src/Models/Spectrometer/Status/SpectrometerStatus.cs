/*
 * Spectrometer lifecycle states, numbered implicitly from NotInitialized at zero to Disconnected
 * at nine.
 */
namespace NIRS_brineLix_App.Models.Spectrometer.Status
{
    public enum SpectrometerStatus
    {
        NotInitialized,
        Initializing,
        FirmwareUpdateRequired,
        UpdatingFirmware,
        NotCalibrated,
        Calibrating,
        Ready,
        Measuring,
        Cooldown,
        Disconnected,
    }
}
