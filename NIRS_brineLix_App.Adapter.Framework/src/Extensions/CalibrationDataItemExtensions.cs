/*
 * Converts one app calibration item to the framework item: MeasurementType is carried over,
 * EncodedMeasurement goes through ConvertToCalibrationMeasurement, and no other fields are set.
 */
using NIRS_brineLix_Framework.Models.Calibration;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class CalibrationDataItemExtensions
    {
        public static CalibrationDataItem ConvertToCalibrationDataItem(this NIRS_brineLix_App.Models.Calibration.CalibrationDataItem @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            return new CalibrationDataItem
            {
                EncodedMeasurement = @this.EncodedMeasurement.ConvertToCalibrationMeasurement(),
                MeasurementType = @this.MeasurementType,
            };
        }
    }
}
