using System;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Calibration
{
    /// <summary>
    /// One encoded measurement taken during calibration, as the device delivered it.
    /// </summary>
    public class CalibrationMeasurementResult
    {
        public CalibrationMeasurementResult(DateTimeOffset timestamp, string hardwareIdentifier, bool encrypted, string encodedData)
        {
            Preconditions.ThrowIfNull(hardwareIdentifier, nameof(hardwareIdentifier));
            Preconditions.ThrowIfNull(encodedData, nameof(encodedData));

            Timestamp = timestamp;
            HardwareIdentifier = hardwareIdentifier;
            Encrypted = encrypted;
            EncodedData = encodedData;
        }

        [BsonCtor]
        private CalibrationMeasurementResult()
        {
        }

        [BsonField(nameof(Timestamp))]
        [JsonProperty(nameof(Timestamp))]
        public DateTimeOffset Timestamp { get; private init; }

        [BsonField(nameof(HardwareIdentifier))]
        [JsonProperty("DeviceId")]
        public string HardwareIdentifier { get; private init; }

        [BsonField(nameof(Encrypted))]
        [JsonProperty(nameof(Encrypted))]
        public bool Encrypted { get; private init; }

        [BsonField(nameof(EncodedData))]
        [JsonProperty(nameof(EncodedData))]
        public string EncodedData { get; private init; }

        [BsonField(nameof(UseCaseIdentity))]
        [JsonProperty(nameof(UseCaseIdentity))]
        public string UseCaseIdentity { get; private init; }

        [BsonField(nameof(AppIdentity))]
        [JsonProperty(nameof(AppIdentity))]
        public Guid? AppIdentity { get; internal set; }

        [BsonField(nameof(WasTakenOffline))]
        [JsonProperty(nameof(WasTakenOffline))]
        public bool WasTakenOffline { get; internal set; }
    }
}
