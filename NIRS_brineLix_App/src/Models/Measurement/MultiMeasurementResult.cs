/*
 * Record of a multi-part device measurement that maps both to LiteDB documents and to JSON. JSON
 * goes through the validating constructor, while LiteDB uses the empty one and matches properties
 * by their BsonField names. Several properties are JsonIgnore and exist only in local storage,
 * among them the creation time, the offline flag and the offline calibration link. After creation,
 * the id, the offline flags and the calibration link change only through the three mutator
 * methods.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Models.Measurement
{
    public class MultiMeasurementResult : IBackendId
    {
        /// <summary>
        /// Only the use case identity and the data list, including each of its entries, are
        /// null-checked, so the hardware identifier and campaign name may be null.
        /// IsOfflineMeasurement isn't a parameter, so it starts false on this path.
        /// </summary>
        [JsonConstructor]
        public MultiMeasurementResult(int id, string useCaseIdentity, DateTimeOffset timestamp, string hardwareIdentifier, bool isLinkedToOfflineCalibration, Guid? offlineCalibrationIdentifier, int calibrationDataId, string campaignName, bool encrypted, List<string> encodedDataList, bool wasTakenOffline, Guid? appIdentity)
        {
            Preconditions.ThrowIfNull(useCaseIdentity, nameof(useCaseIdentity));
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(encodedDataList, nameof(encodedDataList));

            Id = id;
            UseCaseIdentity = useCaseIdentity;
            Timestamp = timestamp;
            HardwareIdentifier = hardwareIdentifier;
            IsLinkedToOfflineCalibration = isLinkedToOfflineCalibration;
            OfflineCalibrationIdentifier = offlineCalibrationIdentifier;
            CalibrationDataId = calibrationDataId;
            CampaignName = campaignName;
            Encrypted = encrypted;
            EncodedDataList = encodedDataList;
            WasTakenOffline = wasTakenOffline;
            AppIdentity = appIdentity;
        }

        [BsonCtor]
        private MultiMeasurementResult()
        {
        }

        /// <summary>
        /// The initializer runs under either constructor, so the value is the time the object was
        /// built.
        /// </summary>
        [BsonField("CreationTimestamp")]
        [JsonIgnore]
        public DateTimeOffset CreationTimestamp { get; private init; } = DateTimeOffset.Now;

        [BsonField("IsOfflineMeasurement")]
        [JsonIgnore]
        public bool IsOfflineMeasurement { get; private set; }

        [BsonField("Id")]
        [JsonProperty("Id")]
        public int Id { get; private set; }

        [BsonField("UseCaseIdentity")]
        [JsonProperty("UseCaseIdentity")]
        public string UseCaseIdentity { get; private init; }

        [BsonField("Timestamp")]
        [JsonProperty("Timestamp")]
        public DateTimeOffset Timestamp { get; private init; }

        /// <summary>
        /// Stored under HardwareIdentifier in the database but written to JSON as DeviceId.
        /// </summary>
        [BsonField("HardwareIdentifier")]
        [JsonProperty("DeviceId")]
        public string HardwareIdentifier { get; private init; }

        // Offline calibration properties
        [BsonField("IsLinkedToOfflineCalibration")]
        [JsonIgnore]
        public bool IsLinkedToOfflineCalibration { get; private set; }

        [BsonField("OfflineCalibrationIdentifier")]
        [JsonIgnore]
        public Guid? OfflineCalibrationIdentifier { get; private init; }

        // Calibration data properties
        [BsonField("CalibrationDataId")]
        [JsonProperty("CalibrationDataId")]
        public int CalibrationDataId { get; private set; }

        // Campaign properties
        [BsonField("CampaignName")]
        [JsonProperty("CampaignName")]
        public string CampaignName { get; private init; }

        // Device measurement data properties
        [BsonField("Encrypted")]
        [JsonProperty("Encrypted")]
        public bool Encrypted { get; private init; }

        [BsonField("EncodedDataList")]
        [JsonProperty("EncodedDataList")]
        public List<string> EncodedDataList { get; private init; }

        [BsonField("WasTakenOffline")]
        [JsonProperty("WasTakenOffline")]
        public bool WasTakenOffline { get; private set; }

        [BsonField("AppIdentity")]
        [JsonProperty("AppIdentity")]
        public Guid? AppIdentity { get; private init; }

        /// <summary>
        /// A measurement scored on the phone takes the id the backend gave it on upload, so a
        /// delete queued while offline names it there.
        /// </summary>
        public void SetBackendId(int id) => Id = id;

        /// <summary>
        /// Sets both flags, but only WasTakenOffline reaches JSON, and no method here clears either
        /// flag.
        /// </summary>
        public void SetToOffline()
        {
            IsOfflineMeasurement = true;
            WasTakenOffline = true;
        }

        /// <summary>
        /// Throws for ids of zero or less even when nothing would change, and otherwise acts only
        /// while linked to an offline calibration. For example, while linked, a call with 5 clears
        /// the link and sets 5, and a later call with 7 leaves 5 in place. The offline calibration
        /// identifier is kept.
        /// </summary>
        public void LinkToOnlineCalibration(int calibrationDataId)
        {
            Preconditions.ThrowIfIntIsNonPositive(calibrationDataId, nameof(calibrationDataId));
            if (IsLinkedToOfflineCalibration)
            {
                IsLinkedToOfflineCalibration = false;
                CalibrationDataId = calibrationDataId;
            }
        }
    }
}
