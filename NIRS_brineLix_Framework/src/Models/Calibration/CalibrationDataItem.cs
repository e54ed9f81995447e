/*
 * One calibration entry: the encoded CalibrationMeasurement, a type label and the raw measurements
 * that belong to it.
 */
using NIRS_brineLix_Framework.Models.Measurements;
using System.Collections.Generic;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationDataItem
    {
        public CalibrationMeasurement EncodedMeasurement { get; set; }
        public string MeasurementType { get; set; }
        public List<IRawMeasurement> RawMeasurementList { get; set; }
    }
}
