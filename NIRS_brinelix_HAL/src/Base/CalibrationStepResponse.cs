/*
 * Carries the outcome of one calibration step: whether the step worked, whether calibration has
 * ended, the collected calibration data and any error.
 */
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;

namespace NIRS_brinelix_HAL.Base
{
  public class CalibrationStepResponse
  {
    public bool StepSuccess { get; }
    public bool CalibrationFinished { get; }
    /// <summary>
    /// Reads through CalibrationData and its health status, so it throws a NullReferenceException
    /// if either is null.
    /// </summary>
    public bool CalibrationSuccessfullyFinished => CalibrationData.CalibrationHealthStatus.CalibrationSuccessful;
    public CalibrationData CalibrationData { get; }
    public HalError CalibrationError { get; }

    public CalibrationStepResponse(
      bool stepSuccess, 
      bool calibrationFinished,
      CalibrationData calibrationData,
      HalError halCalibrationError)
    {
      StepSuccess = stepSuccess;
      CalibrationFinished = calibrationFinished;
      CalibrationData = calibrationData;
      CalibrationError = halCalibrationError;
    }
  }
}
