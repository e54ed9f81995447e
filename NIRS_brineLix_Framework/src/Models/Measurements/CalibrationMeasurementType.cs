namespace NIRS_brineLix_Framework.Models.Measurements
{
    /// <summary>
    /// Holds string constants naming the calibration measurement types. The values are wire
    /// strings, so renaming them breaks matching with stored or REST data.
    /// </summary>
    public class CalibrationMeasurementType
    {
        /// <summary>REST measurement type indicating that the measurement was recorded with a calibration target with optical port being open</summary>
        public const string OpenPortMeasurementType = "OpenPortMeasurement";

        /// <summary>REST measurement type indicating that the measurement was recorded with a calibration target 1</summary>
        public const string ReferencTargetMeasurement1Type = "ReferencTargetMeasurement1";

        /// <summary>REST measurement type indicating that the measurement was recorded with a calibration target 2</summary>
        public const string ReferencTargetMeasurement2Type = "ReferencTargetMeasurement2";

        public const string DarkResistance = "DarkResistance";
    }
}
