/*
 * Calibrator states, numbered implicitly from Ready at zero to Disconnected at seven.
 */
namespace NIRS_brineLix_App.Models.Spectrometer.Calibration
{
    public enum CalibratorStatus
    {
        Ready,
        Running,
        Cooldown,
        WaitingForData,
        SettingResult,
        Finished,
        Canceled,
        Disconnected,
    }
}
