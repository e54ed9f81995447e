/*
 * Converts an app MultiMeasurementResult into the framework MultiMeasurement that measurement
 * adapters take, as ComputeSpectra does before fetching raw data. HardwareIdentifier becomes
 * DeviceId and AppIdentity becomes its string form or null. The other fields, including
 * CalibrationDataId and EncodedDataList, are copied as they are.
 */
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class MultiMeasurementResultExtensions
    {
        public static MultiMeasurement ConvertToMultiMeasurement(this NIRS_brineLix_App.Models.Measurement.MultiMeasurementResult @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return new MultiMeasurement
            {
                AppIdentity = @this.AppIdentity?.ToString(),
                CalibrationDataId = @this.CalibrationDataId,
                CampaignName = @this.CampaignName,
                DeviceId = @this.HardwareIdentifier,
                EncodedDataList = @this.EncodedDataList,
                Encrypted = @this.Encrypted,
                Id = @this.Id,
                Timestamp = @this.Timestamp,
                UseCaseIdentity = @this.UseCaseIdentity,
                WasTakenOffline = @this.WasTakenOffline
            };
        }
    }
}
