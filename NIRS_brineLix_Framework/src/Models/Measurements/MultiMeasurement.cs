using Newtonsoft.Json;
using NIRS_brineLix_Framework.Validation;
using System;
using System.Collections.Generic;

namespace NIRS_brineLix_Framework.Models.Measurements
{
    /// <summary>
    /// A container of static standardized variables and measurement data representing the raw data of the interaction between a sample and light
    /// </summary>
    public class MultiMeasurement : IMeasurement, IModel
    {
        /// <summary>see IBasicMeasurement.Id</summary>
        public int Id { get; set; }

        /// <summary>see IBasicMeasurement.UserId</summary>
        public int UserId { get; set; }

        /// <summary>see IBasicMeasurement.DeviceTypeIdentity</summary>
        [MaxStringLength(100)]
        public string DeviceTypeIdentity { get; set; }

        /// <summary>see IBasicMeasurement.MandatorIdentity</summary>
        [GeneralIdentityRegEx]
        [MaxStringLength(100)]
        public string MandatorIdentity { get; set; }

        /// <summary>see IBasicMeasurement.DeviceId</summary>
        [RequiredProperty]
        [MaxStringLength(100)]
        public string DeviceId { get; set; }

        /// <summary>calibrationData which were used to calculate this measurement</summary>
        public int CalibrationDataId { get; set; }

        /// <summary>
        /// The backing field is shared by UseCaseIdentity and the obsolete CalibrationModelId, so
        /// setting either one sets both.
        /// </summary>
        private string _useCaseIdentity;

        /// <summary>
        /// see IBasicMeasurement.Timestamp, the timestamp of a measurement
        /// </summary>
        [RequiredProperty]
        public DateTimeOffset? Timestamp { get; set; }

        /// <summary>see IBasicMeasurement.DeviceConfigIdentity</summary>
        [MaxStringLength(100)]
        public string DeviceConfigIdentity { get; set; }

        /// <summary>see IBasicMeasurement.UseCaseIdentity</summary>
        [RequiredProperty]
        [MaxStringLength(100)]
        public string UseCaseIdentity
        {
            get
            {
                return _useCaseIdentity;
            }

            set
            {
                _useCaseIdentity = value;
            }
        }

        /// <summary>see IBasicMeasurement.CalibrationModelId</summary>
        [Obsolete("Renamed to UseCaseIdentity in Api V10")]
        [MaxStringLength(100)]
        public string CalibrationModelId
        {
            get
            {
                return _useCaseIdentity;
            }

            set
            {
                _useCaseIdentity = value;
            }
        }

        /// <summary>data is encrypted</summary>
        [RequiredProperty]
        public bool Encrypted { get; set; }

        /// <summary>For server-client communication</summary>
        [MaxStringLength(200)]
        public string BlobReference { get; set; }

        /// <summary>see IBasicMeasurement.AppIdentity</summary>
        public string AppIdentity { get; set; }

        /// <summary>see IBasicMeasurement.WasTakenOffline</summary>
        public bool WasTakenOffline { get; set; }

        /// <summary>see IBasicMeasurement.RestrictInformation</summary>
        public void RestrictInformation()
        {
            // Clears the user, the device config, the raw data and the blob reference. The
            // measurement's metadata stays in place.
            UserId = 0;
            DeviceConfigIdentity = null;
            // Setting this to null also stops Encrypted from being serialized, through
            // ShouldSerializeEncrypted.
            EncodedDataList = null;
            BlobReference = null;
        }

        /// <summary>ignore userId property if the value is set to zero</summary>
        public bool ShouldSerializeUserId()
        {
            // Newtonsoft.Json picks up ShouldSerialize{Property} methods by convention, so a
            // restricted measurement with UserId 0 leaves the field out.
            return UserId != 0;
        }

        /// <summary>ignore encrypted property if no encoded measurement data is present</summary>
        public bool ShouldSerializeEncrypted()
        {
            return EncodedDataList != null;
        }

        /// <summary>A collection of encoded raw data</summary>
        [RequiredProperty]
        public List<string> EncodedDataList { get; set; } = new List<string>();

        /// <summary>In some use cases more than one measurement is taken in a single session (i.e. during a campaign in a study)</summary>
        [RequiredProperty]
        [MaxStringLength(100)]
        public string CampaignName { get; set; } = NoCampaign;

        /// <summary>In some use cases more than one measurement is taken in a single session (i.e. during a campaign in a study)</summary>
        public const string NoCampaign = "NoCampaign";
    }
}
