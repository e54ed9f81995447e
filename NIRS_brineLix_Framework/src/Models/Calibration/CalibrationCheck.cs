/*
 * Checks a calibration metric against configurable tolerances and reports the first failed check,
 * or validity if all pass. Checks run in a fixed order and each returns at once, so only one
 * failure reason is ever reported.
 */
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using System;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationCheck
    {
        /// <summary>
        /// RatioAverage must lie strictly within this distance of 1.0; with 0.02, a ratio of 1.015
        /// passes and 0.97 fails.
        /// </summary>
        public double RatioAverageRange { get; set; } = 0.02d;
        public double RatioStdRange { get; set; } = 0.02d;
        public double ReferenceMinimumAverage { get; set; } = 1000;
        public double RatioMinimumValue { get; set; } = 3;

        public CalibrationValidity Validate(CalibrationMetric metric)
        {
            // Needed because every comparison with NaN is false, so a NaN ratio would otherwise
            // slip past the range check below.
            if (double.IsNaN(metric.RatioAverage))
            {
                return CalibrationValidity.Invalid("RatioAverage is Nan");
            }

            if (Math.Abs(metric.RatioAverage - 1.0) >= this.RatioAverageRange)
            {
                return CalibrationValidity.Invalid($"{nameof(metric.RatioAverage)} did not pass {nameof(RatioAverageRange)} check ({metric.RatioAverage} - 1 >= {RatioAverageRange}).");
            }
            if (metric.RatioStandardDeviation >= this.RatioStdRange)
            {
                return CalibrationValidity.Invalid($"{nameof(metric.RatioStandardDeviation)} did not pass {nameof(RatioStdRange)} check ({metric.RatioStandardDeviation} >= {RatioStdRange}).");
            }
            // Both reference averages must be strictly above ReferenceMinimumAverage; a value
            // equal to 1000 fails.
            if (metric.Reference1Average <= ReferenceMinimumAverage)
            {
                return CalibrationValidity.Invalid($"{nameof(metric.Reference1Average)} did not pass {nameof(ReferenceMinimumAverage)} check ({metric.Reference1Average} <= {ReferenceMinimumAverage}).");
            }
            if (metric.Reference2Average <= ReferenceMinimumAverage)
            {
                return CalibrationValidity.Invalid($"{nameof(metric.Reference2Average)} did not pass {nameof(ReferenceMinimumAverage)} check ({metric.Reference2Average} <= {ReferenceMinimumAverage}).");
            }
            // A RatioMinimum equal to RatioMinimumValue also fails; it must be strictly greater.
            if(metric.RatioMinimum <= RatioMinimumValue)
            {
                return CalibrationValidity.Invalid($"{nameof(metric.RatioMinimum)} ({metric.RatioMinimum}) is not above minimal valid value of {RatioMinimumValue}.");
            }

            return CalibrationValidity.Valid();
        }
    }
}
