using MessagePack;


namespace NIRS_brinelix_HAL.Device.TriNIRmPx
{
    /// <summary>
    /// The true argument makes MessagePack use property names as map keys.
    /// </summary>
    [MessagePackObject(true)]
    public class MpxCalibrationMetadata
    {
        /// <summary>
        /// Device sensor temperature at time the spectrum was recorded.
        /// </summary>
        public float SensorTemperature { get; set; }

        /// <summary>
        /// This is the same array the calibration holds, not a copy.
        /// </summary>
        public bool[] ActivePixel { get; set; }

        [SerializationConstructor]
        public MpxCalibrationMetadata(float sensorTemperature, bool[] activePixel)
        {
            SensorTemperature = sensorTemperature;
            ActivePixel = activePixel;
        }
    }
}
