/*
 * Storage form of a calibration record, produced by CalibrationData.PrepareForBlob and given a
 * Validity later by whoever checks it.
 */
using System.Collections.Generic;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationDataForBlob
    {
        public int Id { get; set; }
        public bool WasTakenOffline { get; set; }
        public string AppIdentity { get; set; }
        public string CalibrationReferenceTargetIdentifier { get; set; }
        public List<CalibrationDataItem> CalibrationDataList { get; set; }
        public HealthStatus Status { get; set; }
        public CalibrationValidity Validity { get; set; }

        /// <summary>
        /// True while no check has set Validity (null) and when the check passed; only an explicit
        /// Validity with Ok = false makes it false.
        /// </summary>
        public bool CheckedAndValid => Validity == null || Validity.Ok;

        /// <summary>
        /// Comes from CalibrationData.PrepareForBlob .
        /// </summary>
        public string BlobRepresentationVersion { get; set; }
        
        public string BlobReference { get; set; }
    }
}
