using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Baseline
{
    /// <summary>
    /// Asymmetric Least Squares Baseline Correction.
    ///
    /// Reference:
    /// https://stackoverflow.com/questions/29156532/python-baseline-correction-library
    /// </summary>
    public class ALS : Transformer<ALSConfig, ALS>
    {
        #region Properties
        /// <summary>
        /// Controls smoothness of baseline.
        /// </summary>
        private double Lam => _Config.Lam;
        /// <summary>
        /// Controls weight of upper residuals; close to 1.
        /// </summary>
        private double p => _Config.p;
        /// <summary>
        /// Maximum number of runs.
        /// </summary>
        private int Maxit => _Config.Maxit;
        #endregion

        #region Members
        private ALSCoefficients LamCoefficients;
        private int lastNumFreq;
        #endregion

        #region Constructors
        /// <summary>
        /// Baseline Correction Using Asymmetric Least Squares
        /// </summary>
        public ALS() : base() { }
        /// <summary>
        /// Baseline Correction Using Asymmetric Least Squares
        /// </summary>
        public ALS(ALSConfig config) : base(config) { }
        #endregion

        #region Methods
        /// <summary>
        /// Coefficients are rebuilt before any row is processed, so all parallel row tasks read one
        /// fixed set and never write it.
        /// </summary>
        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // The coefficient length must match the column count, because Corrected sizes its
            // vectors from the coefficients rather than from the row.
            SetCoefficients(spectra.X.ColumnCount);

            // Asynchronously transform spectra
            var (newX, newFreq) = System.Threading.Tasks.Task.Run(() => TransformAsync(spectra.X, spectra.Freq)).Result;
            // Only X is replaced. The frequency vector passes through unchanged from
            // TransformAsync.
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
                // Lam is passed as an exponent: WhittakerSmoothWeight uses 10 to the power of it,
                // so Lam 5 gives a penalty of 100000.
                LamCoefficients = ALSCoefficients.Create(Lam, numFreq);
                lastNumFreq = numFreq;
            }
        }

        /// <summary>
        /// Perform Asymmetric Least Squares baseline correction in parallel.
        /// </summary>
        /// <param name="X">NxM matrix of N spectra.</param>
        /// <param name="freq">Frequency vector</param>
        /// <returns>Corrected spectra and associated frequency vector.</returns>
        public async Task<(Matrix<double> X, Vector<double> freq)> TransformAsync(Matrix<double> X, Vector<double> freq)
        {
            // Each row gets its own task, started when the list is built. The row index travels
            // with the result, so completion order does not matter.
            var transforms = Enumerable.Range(0, X.RowCount).ToArray().Select(i => ALSAsync(i, X.Row(i)));
            var TransformTasks = transforms.ToList();
            var xNew = Matrix<double>.Build.Dense(X.RowCount, X.ColumnCount);
            // Tasks are drained as they finish. A task that faulted rethrows when awaited here,
            // which ends the whole transform.
            while (TransformTasks.Any())
            {
                // Await the first completed task
                var task = await Task.WhenAny(TransformTasks);
                // The finished task must leave the list, or WhenAny would return it again at once
                // and the loop would never end.
                TransformTasks.Remove(task);
                var (row, x) = await task;
                // Assign the new set of peaks to correct row
                xNew.SetRow(row, x);
            }
            return (xNew, freq);
        }

        private Task<(int row, Vector<double> x)> ALSAsync(int i, Vector<double> x)
        {
            return Task.Run(() =>
            {
                var corrected = Corrected(x);
                return (i, corrected);
            });
        }

        /// <summary>
        /// Computes and subtracts the baseline.
        /// </summary>
        /// <param name="X">Vector of intensities to correct.</param>
        /// <returns>Baseline corrected vector.</returns>
        public Vector<double> Corrected(Vector<double> X)
        {
            // Length comes from the cached coefficients, so every row must have exactly the column
            // count used in SetCoefficients.
            var n = LamCoefficients.n;
            // All weights start at 1, so the first pass is an unweighted smooth of the data.
            var w = Vector<double>.Build.Dense(n, 1);
            var z = Vector<double>.Build.Dense(n);
            var baseline = Vector<double>.Build.Dense(n, 0);
            // The bound is inclusive, so up to Maxit + 1 smooths run. With Maxit 0 there is still
            // one smooth, and its result is used.
            for (var i = 0; i <= Maxit; i++)
            {
                // Calculate the weighted, smoothed baseline
                z = WhittakerSmoothWeight(X, LamCoefficients, w);
                // Calculate the weights based on the asymmetric error
                var newW = Vector<double>.Build.Dense(n);
                for (var j = 0; j < n; j++)
                {
                    // Points above the current baseline get weight p and the rest get 1 - p. With
                    // p close to 0, peaks barely pull the baseline up.
                    if (X[j] > z[j])
                    {
                        newW[j] = p;
                    }
                    else
                    {
                        newW[j] = 1 - p;
                    }
                }
                // Have the weights stabilized?
                var stable = newW.Equals(w);
                if (stable)
                {
                    break;
                }
                else
                {
                    // Update the weights
                    w = newW;
                }
            }
            // Get the baseline
            baseline = z;
            // Subtract to get the corrected spectrum
            return X - baseline;
        }

        /// <summary>
        /// Apply cost function to measure of closeness between fit and data.
        /// </summary>
        /// <param name="y"></param>
        /// <param name="coefficients"></param>
        /// <param name="W"></param>
        /// <returns></returns>
        protected Vector<double> WhittakerSmoothWeight(Vector<double> y,
                                                       ALSCoefficients coefficients,
                                                       Vector<double> W)
        {
            // Lambda is stored as a base-10 exponent. For example, 3 becomes 1000.
            var lambda = Math.Pow(10, coefficients.Lambda);
            var n = coefficients.n;
            // This is a banded elimination of (W + lambda·DᵀD) z = W y, with D the
            // second-difference operator. c holds the pivots, and d and e hold the first and
            // second superdiagonal multipliers.
            var c = new double[n];
            var d = new double[n];
            var e = new double[n];
            var z = Vector<double>.Build.Dense(n, 0);
            var i = 0;
            var j = 0;

            // The first two and last two rows of DᵀD have smaller diagonals (1, 5, ..., 5, 1 times
            // lambda) than the interior rows (6), so they are handled outside the loop.
            c[0] = W[0] + lambda;
            d[0] = (-2 * lambda) / c[0];
            e[0] = lambda / c[0];
            z[0] = W[0] * y[0];

            c[1] = W[1] + 5 * lambda - c[0] * d[0] * d[0];
            d[1] = (-4 * lambda - c[0] * d[0] * e[0]) / c[1];
            e[1] = lambda / c[1];
            z[1] = W[1] * y[1] - d[0] * z[0];

            // This needs n ≥ 4. Smaller n makes the fixed indices n - 4 and 1 fall outside the
            // arrays.
            for (var k = 2; k < n - 2; k++)
            {
                i = k - 1;
                j = k - 2;
                c[k] = W[k] + 6 * lambda - d[i] * d[i] * c[i] - e[j] * e[j] * c[j];
                d[k] = (-4 * lambda - c[i] * d[i] * e[i]) / c[k];
                e[k] = lambda / c[k];
                z[k] = W[k] * y[k] - d[i] * z[i] - e[j] * z[j];
            }

            i = n - 3;
            j = n - 4;
            c[n - 2] = W[n - 2] + 5 * lambda - d[i] * d[i] * c[i] - e[j] * e[j] * c[j];
            d[n - 2] = (-2 * lambda - c[i] * d[i] * e[i]) / c[n - 2];
            z[n - 2] = W[n - 2] * y[n - 2] - d[i] * z[i] - e[j] * z[j];

            i = n - 2;
            j = n - 3;
            c[n - 1] = W[n - 1] + lambda - d[i] * d[i] * c[i] - e[j] * e[j] * c[j];
            // Back substitution starts from the last point, which was solved directly here.
            z[n - 1] = (W[n - 1] * y[n - 1] - d[i] * z[i] - e[j] * z[j]) / c[n - 1];
            z[n - 2] = (1 / c[n - 2] * z[n - 2]) - d[n - 2] * z[n - 1];

            // This walks backwards, because each z[l] depends on the two values after it that are
            // already solved.
            for (var l = n - 3; 0 <= l; l--)
            {
                z[l] = (1 / c[l] * z[l]) - d[l] * z[l + 1] - e[l] * z[l + 2];
            }

            return z;
        }
        #endregion
    }
}
