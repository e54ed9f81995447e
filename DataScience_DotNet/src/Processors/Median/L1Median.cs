/*
 * Replaces the rows of spectra.X with a single robust centre row, computed by repeated
 * inverse-distance weighting. It starts from the column-wise median and, on each pass, weights the
 * rows by the reciprocal of their distance to the current estimate and forms their weighted mean.
 * When some rows coincide with the estimate, it blends that mean back toward the estimate. Passes
 * repeat until two successive estimates lie within eps of each other, and the last estimate is
 * returned as a one-row matrix.
 */
using System;
using System.Linq;
using DataScience_DotNet.Models;
using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics;

namespace DataScience_DotNet.Processors.Median
{
    public class L1Median:  Transformer<L1MedianConfig, L1Median>
    {
        /// <summary>
        /// Stopping threshold on the Euclidean move between successive estimates.
        /// </summary>
        private double eps { get { return _Config.eps; } }

        public L1Median() : base() { }
        public L1Median(L1MedianConfig config): base(config)
        {
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var X = spectra.X;
            var cw_mean = X.ColumnWiseMean();
            // Starting estimate, overwritten in place at the end of each pass through CopyTo.
            var init_median = X.ColumnWiseMedian();
            var median_old = Vector<double>.Build.Dense(X.ColumnCount);
            var n_points = X.RowCount;

            var median_new = Vector<double>.Build.Dense(X.ColumnCount);
            var total_weight = Vector<double>.Build.Dense(X.ColumnCount);
            
            do
            {
                // 1. Compute distance between each trial and the current estimate
                var distance_from_init_median = X.RowWiseApply(row => Distance.Euclidean(row, init_median));

                // 2. Find all trials where the current estimate and the trial coincide,
                // and compute the distance for these trials

                var zero_distance = distance_from_init_median.Map(d => Convert.ToDouble(d != 0), MathNet.Numerics.LinearAlgebra.Zeros.AllowSkip);
                // zero_distance is 1 where the distance is nonzero, so subtracting its sum from
                // the row count counts the rows that coincide with the estimate.
                var num_zero_dist = n_points - (int)zero_distance.Sum(); // number of zeros distances

                // zero_ind collects, in row order, the indices of rows at nonzero distance.
                var zero_ind = new int[(int)zero_distance.Sum()];
                var zind = 0;

                for (var i = 0; i < n_points; i++)
                {
                    if (zero_distance[i] == 1)
                    {
                        zero_ind[zind] = i;
                        zind += 1;
                    }
                }

                // DivideByThis(1) gives reciprocal distances for the rows in zero_ind, so nearer
                // rows weigh more.
                var distance_diff =  distance_from_init_median.VectorSub(zero_ind).DivideByThis(1);
                var distance_sum = distance_diff.Sum();
                // Dividing by the sum makes the weights add to 1: distances 1 and 2 give
                // reciprocals 1 and 0.5, hence weights 2/3 and 1/3.
                var @norm = distance_diff / distance_sum;

                var weight = Vector<double>.Build.Dense(X.ColumnCount);

                // With no coinciding rows every row takes part, so the weighted mean runs over the
                // full matrix.
                if (num_zero_dist == 0)
                {
                    Matrix<double> xc = Matrix<double>.Build.Dense(X.RowCount, X.ColumnCount);
                    X.CopyTo(xc);
                    // 3.1 if no trials coincide with the current
                    // estimate, compute the weights with the current estimate
                    var wx = xc.ColumnWiseMap(d => d.PointwiseMultiply(@norm));
                    weight = wx.ColumnSums();
                }
                else
                {
                    // Only rows at nonzero distance enter this weighted mean, matching the length
                    // of norm.
                    var xc = X.MatrixSub(zero_ind, Enumerable.Range(0, X.ColumnCount).ToArray());
                    // 3.2-3.4 otherwise (examples coincide with current estimate)
                    var wx = xc.ColumnWiseMap(d => d.PointwiseMultiply(norm));
                    weight = wx.ColumnSums();
                }

                if (num_zero_dist == 0)
                {
                    weight.CopyTo(median_new);
                    median_new.CopyTo(total_weight);

                }
                else if (num_zero_dist == n_points)
                {
                    init_median.CopyTo(total_weight);

                    break;
                    
                }
                else
                {
                    // r sets the blend: the new estimate keeps a share min(1, r) of the current
                    // one. For example, r = 0.25 gives 0.75 of the weighted mean plus 0.25 of the
                    // estimate, and r of 1 or more leaves the estimate unchanged.
                    var wdist = (weight - init_median) * distance_sum;
                    var nwdist = wdist.Norm(2.0);
                    double r;
                    // A zero norm means the weighted mean equals the estimate; r = 0 then takes
                    // the weighted mean.
                    if (nwdist == 0) {
                        r = 0;
                    } else {
                        r = num_zero_dist / nwdist;
                    }
                    median_new = (Math.Max(0, 1 - r) * weight) + (Math.Min(1, r) * init_median);
                    median_new.CopyTo(total_weight);
                }

                // median_old keeps the previous estimate for the stopping test on the loop
                // condition.
                init_median.CopyTo(median_old);
                median_new.CopyTo(init_median);
            } while (Distance.Euclidean(median_old, median_new) > eps);
            
            // The result is one row wide as many columns as the input.
            var _X = Matrix<double>.Build.Dense(1, spectra.X.ColumnCount);
            _X.SetRow(0, total_weight);

            return Transformed(spectra).WithUpdatedX(_X);
        }
    }
}
