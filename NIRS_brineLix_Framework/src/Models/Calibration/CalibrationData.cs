/*
 * Calibration record of one device that holds per-measurement items, a health status, a validity
 * slot and validation attributes on its strings. PrepareForBlob builds a separate
 * CalibrationDataForBlob for storage. That copy keeps only Id, AppIdentity, WasTakenOffline, the
 * reference target, the item fields and the status. UserId, DeviceId, DeviceConfigIdentity,
 * BlobReference and Validity are not carried over. UpdateUserId sets the user on the record and on
 * every item's encoded measurement, so both stay consistent.
 */
using System.Collections.Generic;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Validation;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationData : ICalibrationData
    {
        public int UserId { get; set; }
        
        [MaxStringLength(200)]
        public string BlobReference { get; set; }
        
        /// <summary>
        /// This is the specific device identity which is unique; this is only for debugging purposes.
        /// The DeviceConfigIdentity in [MeasurementData] is used to match calibration data and measurement data.
        /// </summary>
        [RequiredProperty]
        [MaxStringLength(100)]
        public string DeviceId { get; set; }
        
        [MaxStringLength(100)]
        public string DeviceConfigIdentity { get; set; }

        [RequiredProperty]
        public List<CalibrationDataItem> CalibrationDataList { get; set; }

        /// <summary>
        /// Check whether calibration data looks like a regular one.
        /// </summary>
        [RequiredProperty]
        public HealthStatus Status { get; set; }

        public CalibrationValidity Validity { get; set; }

        public int Id { get; set; }
        [MaxStringLength(100)]
        public string CalibrationReferenceTargetIdentifier { get; set; } = "DefaultCalibrationReferenceTarget";
        
        public string AppIdentity { get; set; }
        public bool WasTakenOffline { get; set; }

        /// <summary>
        /// CalibrationDataList and Status are read without null checks, so both must be set before
        /// the call; both carry RequiredProperty. The version string is fixed here rather than
        /// taken from the object.
        /// </summary>
        public CalibrationDataForBlob PrepareForBlob()
        {
            var calibrationDataForBlob = new CalibrationDataForBlob
            {
                Id = Id,
                BlobRepresentationVersion = "Brinelix calibration 2.0",
                CalibrationReferenceTargetIdentifier = CalibrationReferenceTargetIdentifier,
                AppIdentity = AppIdentity,
                WasTakenOffline = WasTakenOffline,
                CalibrationDataList = new List<CalibrationDataItem>(),
            };

            // Remove DbInformation in nested properties, to make the result independent of the server's database provider
            foreach (var calibrationDataItem in CalibrationDataList)
            {
                // Each item is a new CalibrationDataItem, but EncodedMeasurement and
                // RawMeasurementList are reference assignments, so the blob copy and this record
                // share those objects and a change through one shows in the other.
                calibrationDataForBlob.CalibrationDataList.Add(new CalibrationDataItem
                {
                    EncodedMeasurement = calibrationDataItem.EncodedMeasurement,
                    MeasurementType = calibrationDataItem.MeasurementType,
                    RawMeasurementList = calibrationDataItem.RawMeasurementList,
                });
            }

            // Status is rebuilt field by field, but InterpretedHealthStatus is an object reference
            // that ends up shared, not cloned.
            calibrationDataForBlob.Status = new HealthStatus
            {
                CalibrationFailed = Status.CalibrationFailed,
                InterpretedHealthStatus = Status.InterpretedHealthStatus,
                RawHealthStatus = Status.RawHealthStatus
            };

            return calibrationDataForBlob;
        }

        /// <summary>
        /// Sets the user on the record and on each item's EncodedMeasurement; a null or empty list
        /// skips the item update, and an item whose EncodedMeasurement is null throws
        /// NullReferenceException.
        /// </summary>
        public void UpdateUserId(int userId)
        {
            UserId = userId;
            if (CalibrationDataList != null && CalibrationDataList.Count > 0)
            {
                CalibrationDataList.ForEach(c => c.EncodedMeasurement.UserId = userId);
            }
        }
    }
}
