/*
 * Health report of a calibration: a failure flag, the raw status text and an interpreted value of
 * any type.
 */
namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class HealthStatus
    {
        public bool CalibrationFailed { get; set; }
        public string RawHealthStatus { get; set; }
        public object InterpretedHealthStatus { get; set; }
    }
}
