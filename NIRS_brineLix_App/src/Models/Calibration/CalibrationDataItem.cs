using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Calibration
{
    /// <summary>
    /// A calibration measurement tagged with the kind of measurement it is (e.g. dark, reference).
    /// </summary>
    public class CalibrationDataItem
    {
        [JsonConstructor]
        public CalibrationDataItem(CalibrationMeasurementResult encodedMeasurement, string measurementType)
        {
            EncodedMeasurement = Preconditions.ThrowIfNull(encodedMeasurement, nameof(encodedMeasurement));
            MeasurementType = measurementType;
        }

        [BsonCtor]
        private CalibrationDataItem()
        {
        }

        [BsonField(nameof(EncodedMeasurement))]
        [JsonProperty(nameof(EncodedMeasurement))]
        public CalibrationMeasurementResult EncodedMeasurement { get; private init; }

        [BsonField(nameof(MeasurementType))]
        [JsonProperty(nameof(MeasurementType))]
        public string MeasurementType { get; private init; }
    }
}
