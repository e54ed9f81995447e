using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Baseline
{
    public class IRLS : Transformer<IRLSConfig, IRLS>
    {
        #region Properties
        /// <summary>
        /// Both smoothness values are base-10 exponents, turned into penalties inside
        /// IRLSCoefficients.
        /// </summary>
        private double Lam1 => _Config.Lam1;
        private double Lam2 => _Config.Lam2;
        private int Maxit => _Config.Maxit;
        /// <summary>
        /// Weighting parameter.
        /// </summary>
        private double Wi => _Config.Wi;
        #endregion

        #region Members
        private IRLSCoefficients Lam1Coefficients;
        private IRLSCoefficients Lam2Coefficients;
        #endregion
        /// <summary>
        /// Prevent unnecessary recomputation.
        /// </summary>
        private int lastNumFreq = -1;

        #region Constructors
        /// <summary>
        /// Iterated Reweighted LS Baseline Correction
        /// </summary>
        public IRLS() : base() { }
        /// <summary>
        /// Iterated Reweighted LS Baseline Correction
        /// </summary>
        public IRLS(IRLSConfig config) : base(config) { }
        #endregion

        #region Methods
        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Both coefficient sets are shared by every row task. They are fixed here before the
            // tasks start.
            SetCoefficients(spectra.X.ColumnCount);

            // Asynchronously transform spectra
            var (newX, newFreq) = System.Threading.Tasks.Task.Run(() => TransformAsync(spectra.X, spectra.Freq)).Result;
            return (AlignedSpectra)Transformed(spectra)
                .WithUpdatedFreq(newFreq)
                .WithUpdatedX(newX);
        }

        /// <summary>
        /// If the number of frequencies of the spectra data is not the same as
        /// the last run, then we need to recompute the coefficients.
        /// </summary>
        /// <param name="numFreq"></param>
        protected void SetCoefficients(int numFreq)
        {
            // Save the coefficients if we don't need to change
            if (numFreq != lastNumFreq)
            {
                // The first smoother uses Lam1 on the raw spectrum. The second uses Lam2 on each
                // reweighted estimate.
                Lam1Coefficients = IRLSCoefficients.Create(Lam1, numFreq);
                Lam2Coefficients = IRLSCoefficients.Create(Lam2, numFreq);
                lastNumFreq = numFreq;
            }
        }

        /// <summary>
        /// Perform Iteratively Reweighted Least Squares correction in parallel.
        /// </summary>
        /// <param name="X">NxM matrix of N spectra.</param>
        /// <param name="freq">Frequency vector</param>
        /// <returns>Corrected spectra and associated frequency vector.</returns>
        public async Task<(Matrix<double> X, Vector<double> freq)> TransformAsync(Matrix<double> X, Vector<double> freq)
        {
            // There is one task per row, and each returns its index so the result lands in the
            // right row whatever the finish order.
            var transforms = Enumerable.Range(0, X.RowCount).ToArray().Select(i => IrlsAsync(i, X.Row(i)));
            var TransformTasks = transforms.ToList();
            var xNew = Matrix<double>.Build.Dense(X.RowCount, X.ColumnCount);
            while (TransformTasks.Any())
            {
                // Await the first completed task
                var task = await Task.WhenAny(TransformTasks);
                // The finished task is removed so that WhenAny only waits on tasks still running.
                TransformTasks.Remove(task);
                var (row, x) = await task;
                // Assign the new set of peaks to correct row
                xNew.SetRow(row, x);
            }
            return (xNew, freq);
        }

        private Task<(int i, Vector<double> x)> IrlsAsync(int i, Vector<double> x)
        {
            return Task.Run(() =>
            {
                var corrected = Corrected(x);
                return (i, corrected);
            });
        }

        /// <summary>
        /// Adaptive iteratively reweighted PLS (Penalized Least Square) for baseline fitting.
        /// </summary>
        /// <param name="X">Vector of intensities to correct.</param>
        /// <returns>Baseline corrected vector.</returns>
        public Vector<double> Corrected(Vector<double> X)
        {
            // n must equal the column count used in SetCoefficients, or the coefficient arrays
            // will not line up.
            var n = X.Size();
            var baseline = Vector<double>.Build.Dense(n, 0);

            // The recursive algorithm is based on two Whittaker smoothers.
            // In the first step, the original spectrum is processed.
            var z1 = WhittakerSmoothArray(X, n, Lam1Coefficients);
            // Make copy for referencing original spectrum
            var Xhat = Vector<double>.Build.Dense(n);
            z1.CopyTo(Xhat);
            // zold starts at n in every entry, far from any first estimate, so early iterations
            // cannot look converged.
            var zold = Vector<double>.Build.Dense(n, n);
            // The threshold is the standard deviation of the first smooth, computed once, compared
            // against the sum of squared changes between iterations.
            var std = Statistics.StandardDeviation(Xhat);
            for (var i = 0; i < Maxit; i++)
            {
                var convergence = Xhat - zold;
                // Convergence criteria
                if (i > 1 && convergence.PointwisePower(2).Sum() < std)
                {
                    break;
                }

                Xhat.CopyTo(zold);
                // Compute weights
                var wt = new double[n];
                for (var j = 0; j < n; j++)
                {
                    // Down-weight all positve deviations
                    // from the previous iteration's baseline.
                    wt[j] = z1[j] - Xhat[j];
                    // Only points where the smooth lies above the estimate are scaled by Wi.
                    // Negative differences pass in full.
                    if (wt[j] >= 0)
                    {
                        wt[j] = wt[j] * Wi;
                    }
                    // Update the baseline
                    Xhat[j] = Xhat[j] + wt[j];
                }

                // Repeat on the updated data.
                Xhat = WhittakerSmoothArray(Xhat, n, Lam2Coefficients);
            }

            Xhat.CopyTo(baseline);
            return X - baseline;
        }

        /// <summary>
        /// Determine baseline.
        /// </summary>
        /// <param name="y">Intensity for one spectrum.</param>
        /// <param name="n">Number of intensities.</param>
        /// <param name="coefficients"></param>
        /// <returns></returns>
        protected Vector<double> WhittakerSmoothArray(Vector<double> y, int n, IRLSCoefficients coefficients)
        {
            // This solves with the pre-factored matrix for unit weights. Here c holds the
            // multipliers and d holds the pivots, as returned by IRLSCoefficients.
            var z = Vector<double>.Build.Dense(n, 0);

            var i = 0;
            var j = 0;
            var c = coefficients.c;
            var d = coefficients.d;
            var e = coefficients.e;

            z[0] = y[0];
            z[1] = y[1] - c[0] * z[0];
            for (var k = 2; k < n - 2; k++)
            {
                i = k - 1;
                j = k - 2;
                z[k] = y[k] - c[i] * z[i] - e[j] * z[j];
            }

            i = n - 3;
            j = n - 4;
            z[n - 2] = y[n - 2] - c[i] * z[i] - e[j] * z[j];
            i = n - 2;
            j = n - 3;
            // The last point is solved first. The backward loop then fills the rest from the end.
            z[n - 1] = (y[n - 1] - c[i] * z[i] - e[j] * z[j]) / d[n - 1];
            z[n - 2] = (1 / d[n - 2] * z[n - 2]) - c[n - 2] * z[n - 1];

            for (j = n - 3; 0 <= j; j--)
            {
                z[j] = ((1 / d[j]) * z[j]) - c[j] * z[j + 1] - e[j] * z[j + 2];
            }

            return z;
        }
        #endregion
    }
}
