/*
 * Pairs a calibration success flag with a health status payload of unspecified type, both stored
 * as given.
 */
namespace NIRS_brinelix_HAL.Base.Models
{
  public class CalibrationHealthStatus
  {
    public bool CalibrationSuccessful { get; }
    public object HealthStatus { get; }

    public CalibrationHealthStatus(bool calibrationSuccessful, object healthStatus)
    {
      CalibrationSuccessful = calibrationSuccessful;
      HealthStatus = healthStatus;
    }
  }
}
