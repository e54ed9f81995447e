/*
 * Maps the app's CalibrationData onto the framework's CalibrationData. HardwareIdentifier becomes
 * DeviceId, AppIdentity becomes its string form (null stays null), and Status becomes a health
 * status. Every list item is converted with ConvertToCalibrationDataItem, keeping list order, and
 * the remaining fields are copied as they are.
 */
using System.Linq;
using NIRS_brineLix_Framework.Models.Calibration;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class CalibrationDataExtensions
    {
        public static CalibrationData ConvertToCalibrationData(this NIRS_brineLix_App.Models.Calibration.CalibrationData @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            return new CalibrationData
            {
                AppIdentity = @this.AppIdentity?.ToString(),
                CalibrationDataList = @this.CalibrationDataList.Select(item => item.ConvertToCalibrationDataItem()).ToList(),
                CalibrationReferenceTargetIdentifier = @this.CalibrationReferenceTargetIdentifier,
                DeviceId = @this.HardwareIdentifier,
                Id = @this.Id,
                Status = @this.Status.ConvertToHealthStatus(),
                WasTakenOffline = @this.WasTakenOffline
            };
        }
    }
}
