/*
 * Pairs a reference and an open-port measurement under one calibration id; IsValid only checks
 * that both are present, not what they contain.
 */
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class OpcCalibration
    {
        public int CalibrationId { get; set; }
        public MeasurementDataBrinelix2Opc ReferenceMeasurement { get; set; }
        public MeasurementDataBrinelix2Opc OpenPortMeasurement { get; set; }
        public bool IsValid => ReferenceMeasurement != null && OpenPortMeasurement != null;
    }
}
