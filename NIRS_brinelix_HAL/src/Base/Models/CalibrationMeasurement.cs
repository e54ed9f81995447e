/*
 * Tags a Measurement with the CalibrationMeasurementType it belongs to, forming one entry of
 * CalibrationData's measurement list.
 */
namespace NIRS_brinelix_HAL.Base.Models
{
  public class CalibrationMeasurement
  {
    public CalibrationMeasurementType CalibrationMeasurementType { get; }
    public Measurement Measurement { get; }
	
    public CalibrationMeasurement(CalibrationMeasurementType calibrationMeasurementType, Measurement measurement)
    {
      CalibrationMeasurementType = calibrationMeasurementType;
      Measurement = measurement;
    }
  }
}
