/*
 * Counts outlier pixels across calls and judges the total against a tolerated share of all pixels.
 * The object is stateful: each rejected pixel increments NumberOfInvalidPixels, whether
 * ValidatePixel is called directly or through ValidateAmplitudesAndGetMedian. Validate is
 * meaningful only after all pixels have been checked on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Statistics;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class OpenPortCalibrationCheck
    {
        /// <summary>
        /// Accept 2% outliers with a deviation of +/- 10.
        /// </summary>
        public double RatioOfInvalidPixels { get; set; } = 0.02;
        public double AcceptableDeviationFromMedian { get; set; } = 10;

        public double NumberOfInvalidPixels { get; private set; }
        public double TotalNumberOfPixels { get; private set; }

        public OpenPortCalibrationCheck(int totalNumberOfPixels)
        {
            TotalNumberOfPixels = totalNumberOfPixels;
        }

        /// <summary>
        /// Computes the median and the median absolute deviation of all amplitudes, then tests only
        /// the last amplitude against them. The sequence is enumerated several times, and Last()
        /// needs at least one value.
        /// </summary>
        public double ValidateAmplitudesAndGetMedian(IEnumerable<double> amplitudes)
        {
            var medianAmplitude = amplitudes.Median();
            var deviationFromMedian = amplitudes
                .Select(amplitude => Math.Abs(medianAmplitude - amplitude)).Median();

            ValidatePixel(medianAmplitude, deviationFromMedian, amplitudes.Last());

            return medianAmplitude;
        }

        public bool ValidatePixel(double median, double absMedianDeviation, double amplitude)
        {
            // Only values above the median are flagged. For example, median 100 and deviation 2
            // give a limit of 100 + 10*2 = 120, so 121 counts as invalid and 120 passes.
            if ((amplitude) > median + AcceptableDeviationFromMedian * absMedianDeviation)
            {
                NumberOfInvalidPixels += 1;
                return false;
            }

            return true;
        }
        
        public CalibrationValidity Validate()
        {
            // With 1000 pixels and a ratio of 0.02, up to 20 invalid pixels still pass and 21
            // fail.
            if (NumberOfInvalidPixels > TotalNumberOfPixels * RatioOfInvalidPixels)
            {
                return CalibrationValidity.Invalid($"{nameof(NumberOfInvalidPixels)} exceeded ({NumberOfInvalidPixels} > {RatioOfInvalidPixels} * {TotalNumberOfPixels})");
            }

            return CalibrationValidity.Valid();
        }
    }
}
