using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Validation;
using NIRS_brineLix_App.Services.DataEvaluation;

namespace NIRS_brineLix_App.Models.Calibration
{
    /// <summary>
    /// The result of one calibration run. Sent to the backend for evaluation as JSON, and kept in
    /// LiteDB while it waits for sync when taken offline.
    /// </summary>
    public class CalibrationData : ILocalId, IBackendId
    {
        public CalibrationData(List<CalibrationDataItem> calibrationDataList, HealthStatus status)
        {
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(calibrationDataList, nameof(calibrationDataList));
            Preconditions.ThrowIfNull(status, nameof(status));

            CalibrationDataList = calibrationDataList;
            Status = status;
            HardwareIdentifier = calibrationDataList.FirstOrDefault()?.EncodedMeasurement.HardwareIdentifier;
        }

        [BsonCtor]
        [JsonConstructor]
        private CalibrationData()
        {
        }

        [BsonId]
        [JsonIgnore]
        public int LocalId { get; private set; }

        [BsonField(nameof(Id))]
        [JsonProperty(nameof(Id))]
        public int Id { get; private set; }

        [BsonField(nameof(HardwareIdentifier))]
        [JsonProperty("DeviceId")]
        public string HardwareIdentifier { get; private set; }

        [BsonField(nameof(CalibrationDataList))]
        [JsonProperty(nameof(CalibrationDataList))]
        public List<CalibrationDataItem> CalibrationDataList { get; private set; }

        [BsonField(nameof(Status))]
        [JsonProperty(nameof(Status))]
        public HealthStatus Status { get; private set; }

        [BsonField(nameof(Validity))]
        [JsonProperty(nameof(Validity))]
        public ReasonedValidity Validity { get; private set; } = ReasonedValidity.NotValidated();

        [BsonField(nameof(CalibrationReferenceTargetIdentifier))]
        [JsonProperty(nameof(CalibrationReferenceTargetIdentifier))]
        public string CalibrationReferenceTargetIdentifier { get; private set; }

        [BsonField(nameof(AppIdentity))]
        [JsonProperty(nameof(AppIdentity))]
        public Guid? AppIdentity { get; private set; }

        [BsonField(nameof(WasTakenOffline))]
        [JsonProperty(nameof(WasTakenOffline))]
        public bool WasTakenOffline { get; private set; }

        [BsonField(nameof(IsOfflineCalibration))]
        [JsonIgnore]
        public bool IsOfflineCalibration { get; private set; }

        [BsonField(nameof(OfflineIdentifier))]
        [JsonIgnore]
        public Guid? OfflineIdentifier { get; private set; }

        /// <summary>
        /// The device reported no failure and no validation found the data invalid.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public bool IsSuccessfulCalibration => Status is { CalibrationFailed: false } && Validity?.Validity != Models.Validation.Validity.Invalid;

        /// <summary>
        /// Adds what the device does not know: the reference target used and the app that took it.
        /// </summary>
        public void Enrich(string calibrationReferenceTargetIdentifier, Guid appIdentity)
        {
            CalibrationReferenceTargetIdentifier = calibrationReferenceTargetIdentifier;
            AppIdentity = appIdentity;
            CalibrationDataList?.ForEach(item => item.EncodedMeasurement.AppIdentity = appIdentity);
        }

        /// <summary>
        /// Marks the data as taken offline and gives it the identifier that links measurements to it
        /// until the backend assigns an id.
        /// </summary>
        public void SetToOffline()
        {
            IsOfflineCalibration = true;
            WasTakenOffline = true;
            OfflineIdentifier ??= Guid.NewGuid();
            CalibrationDataList?.ForEach(item => item.EncodedMeasurement.WasTakenOffline = true);
        }

        public async Task Validate(IDataEvaluationService dataEvaluationService)
        {
            Preconditions.ThrowIfNull(dataEvaluationService, nameof(dataEvaluationService));
            Validity = await dataEvaluationService.ValidateCalibration(this);
        }

        public void Invalidate() => Validity = ReasonedValidity.Invalid(null);
    }
}
