namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// The different measurement types which are needed by the triNIRS-S1 to calibration process.
    /// </summary>
    public enum CalibrationMeasurementType
    {
        /// <summary>
        /// Default value
        /// </summary>
        Measurement = 0,

        /// <summary>
        /// Only used on the SD1 for open port calibration
        /// </summary>
        OpenPortMeasurement = 1,

        /// <summary>
        /// Only used on the SD1 and SD0H for reference target 1
        /// </summary>
        ReferencTargetMeasurement1 = 2,

        /// <summary>
        /// Only used on the SD1 and SD0H for reference target 2
        /// </summary>
        ReferencTargetMeasurement2 = 3,

        /// <summary>
        /// Only used on the SD1 for open port calibration
        /// </summary>
        DarkResistance = 4,
    }
}
