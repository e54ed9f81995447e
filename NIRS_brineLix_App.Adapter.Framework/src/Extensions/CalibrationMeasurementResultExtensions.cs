/*
 * Converts an app calibration measurement result into the framework's CalibrationMeasurement; it
 * is used for each item's EncodedMeasurement. HardwareIdentifier becomes DeviceId and AppIdentity
 * becomes its string form or null. The encoded data, encryption flag, timestamp, use case and
 * offline flag are copied field by field.
 */
using NIRS_brineLix_Framework.Models.Calibration;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class CalibrationMeasurementResultExtensions
    {
        public static CalibrationMeasurement ConvertToCalibrationMeasurement(this NIRS_brineLix_App.Models.Calibration.CalibrationMeasurementResult @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            return new CalibrationMeasurement
            {
                AppIdentity = @this.AppIdentity?.ToString(),
                DeviceId = @this.HardwareIdentifier,
                EncodedData = @this.EncodedData,
                Encrypted = @this.Encrypted,
                Timestamp = @this.Timestamp,
                UseCaseIdentity = @this.UseCaseIdentity,
                WasTakenOffline = @this.WasTakenOffline
            };
        }
    }
}
