/*
 * Holds summary statistics of a CalibrationContext. Create fills them using MathNet vector
 * arithmetic, writes them into this instance and returns that same instance.
 */
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Statistics;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationMetric
    {
        public double RatioAverage { get; set; }
        public double RatioStandardDeviation { get; set; }
        public double Reference1Average { get; set; }
        public double Reference2Average { get; set; }
        public double RatioMinimum { get; set; }

        public CalibrationMetric Create(CalibrationContext context)
        {
            // Element-wise ratio of the background-corrected references. For example, ref1 5, ref2
            // 3 and noise 1 give (5-1)/(3-1) = 2. Where Reference2 equals the noise, the division
            // yields infinity or NaN.
            Vector<double> ratios = (context.Reference1 - context.BackgroundNoise) / (context.Reference2 - context.BackgroundNoise);
            RatioAverage = Statistics.Mean(ratios);
            RatioStandardDeviation = Statistics.PopulationStandardDeviation(ratios);

            Reference1Average = Statistics.Mean(context.Reference1);
            Reference2Average = Statistics.Mean(context.Reference2);
            // Minimum of Reference1 divided by the noise without subtracting the background, e.g.
            // 5/1 = 5 for the pixel above.
            RatioMinimum = (context.Reference1 / context.BackgroundNoise).Min();
            return this;
        }
    }
}
