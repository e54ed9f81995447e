/*
 * Single encoded calibration measurement that implements IMeasurement and can be turned into a
 * MultiMeasurement. UseCaseIdentity and the obsolete CalibrationModelId read and write one private
 * field, so a value set through either name is returned by both. ToMultiMeasurement copies the
 * metadata one property at a time and wraps the single EncodedData string in a one-element list.
 */
using System;
using System.Collections.Generic;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Validation;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationMeasurement : IMeasurement
    {
        /// <summary>
        /// Backing field shared by UseCaseIdentity and CalibrationModelId; whichever setter runs
        /// last decides the value.
        /// </summary>
        private string _useCaseIdentity;

        [MaxStringLength(100)]
        public string DeviceTypeIdentity { get; set; }

        [RequiredProperty]
        public string EncodedData { get; set; }

        public int Id { get; set; }
        public int UserId { get; set; }

        [RequiredProperty]
        [MaxStringLength(100)]
        public string DeviceId { get; set; }

        public int CalibrationDataId { get; set; }

        [RequiredProperty] public DateTimeOffset? Timestamp { get; set; }

        /// <summary>
        /// Defaults to "NoCampaign", so the property is non-null unless a caller sets it to null
        /// explicitly.
        /// </summary>
        [MaxStringLength(100)] [RequiredProperty] public string CampaignName { get; set; } = "NoCampaign";

        [MaxStringLength(100)]
        public string DeviceConfigIdentity { get; set; }

        [RequiredProperty]
        [MaxStringLength(100)]
        public string UseCaseIdentity
        {
            get => _useCaseIdentity;
            set => _useCaseIdentity = value;
        }

        /// <summary>
        /// Same value as UseCaseIdentity under its former name; any use of it produces a compiler
        /// warning because of the Obsolete attribute.
        /// </summary>
        [Obsolete("Renamed to UseCaseIdentity in Api V10")]
        [MaxStringLength(100)]
        public string CalibrationModelId
        {
            get => _useCaseIdentity;
            set => _useCaseIdentity = value;
        }

        [RequiredProperty]
        public bool Encrypted { get; set; }

        [MaxStringLength(200)]
        public string BlobReference { get; set; }
        public string AppIdentity { get; set; }
        public bool WasTakenOffline { get; set; }

        /// <summary>
        /// Returns a new MultiMeasurement without validating anything. EncodedData becomes the only
        /// list entry, so a null EncodedData gives a list that holds one null; the other properties
        /// are assigned as they are.
        /// </summary>
        public MultiMeasurement ToMultiMeasurement()
        {
            return new MultiMeasurement()
            {
                Id = this.Id,
                UserId = this.UserId,
                CampaignName = this.CampaignName,
                DeviceId = this.DeviceId,
                CalibrationDataId = this.CalibrationDataId,
                Timestamp = this.Timestamp,
                DeviceConfigIdentity = this.DeviceConfigIdentity,
                DeviceTypeIdentity = this.DeviceTypeIdentity,
                UseCaseIdentity = this.UseCaseIdentity,
                Encrypted = this.Encrypted,
                EncodedDataList = new List<string> { EncodedData },
                BlobReference = this.BlobReference,
                AppIdentity = this.AppIdentity,
                WasTakenOffline = this.WasTakenOffline,
            };
        }
    }
}
