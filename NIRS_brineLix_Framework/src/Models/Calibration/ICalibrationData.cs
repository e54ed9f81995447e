/*
 * Contract for calibration records such as CalibrationData: identity, device and status fields,
 * conversion to the blob form through PrepareForBlob, and setting the user id.
 */
namespace NIRS_brineLix_Framework.Models.Calibration
{
    public interface ICalibrationData
    {
        int Id { get; set; }
        bool WasTakenOffline { get; set; }
        string AppIdentity { get; set; }
        CalibrationDataForBlob PrepareForBlob();
        string BlobReference { get; set; }
        string CalibrationReferenceTargetIdentifier { get; set; }
        string DeviceId { get; set; }
        HealthStatus Status { get; set; }
        CalibrationValidity Validity { get; set; }
        void UpdateUserId(int userId);
    }
}
