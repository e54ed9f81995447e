/*
 * Shared measurement metadata on top of IModel's Id: user, campaign, device, calibration link,
 * time, configuration, use case, encryption flag and blob location. CalibrationMeasurement
 * implements it.
 */
using System;

namespace NIRS_brineLix_Framework.Models.Measurements
{

    /// <summary>
    /// Common interface for (possibly unprocessed) measurements
    /// </summary>
    public interface IMeasurement : IModel
    {
        int UserId { get; set; }
        string CampaignName { get; set; }
        string DeviceId { get; set; }
        int CalibrationDataId { get; set; }
        DateTimeOffset? Timestamp { get; set; }
        string DeviceConfigIdentity { get; set; }
        string UseCaseIdentity { get; set; }
        bool Encrypted { get; set; }
        string BlobReference { get; set; }
    }
}
