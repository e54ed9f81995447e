/*
 * Bundles the measurements taken during a calibration with its health verdict and a timestamp;
 * CalibrationStepResponse reads the health status from here to report success. The list reference
 * is stored as given.
 */
using System.Collections.Generic;

namespace NIRS_brinelix_HAL.Base.Models
{
  public class CalibrationData
  {
    public List<CalibrationMeasurement> CalibrationMeasurementList { get; }
    public CalibrationHealthStatus CalibrationHealthStatus { get; }
    public long CalibrationTimestamp { get; }
	
    public CalibrationData(List<CalibrationMeasurement> list, CalibrationHealthStatus calibrationHealthStatus, long calibrationTimestamp)
    {
      CalibrationMeasurementList = list;
      CalibrationHealthStatus = calibrationHealthStatus;
      CalibrationTimestamp = calibrationTimestamp;
    }
  }
}
