/*
 * Computes gap derivatives of spectra. Setup builds one coefficient vector from the derivative
 * order and window length, and each spectrum row is correlated with it in valid mode, then
 * optionally divided by Delta raised to the derivative order. TransformAsync starts one task per
 * row, writes each result back by its row index, and keeps the frequencies at the window centres.
 * Transform blocks on that work and returns spectra with the new X, frequencies and AU unit.
 */
using System;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using Newtonsoft.Json;
using static DataScience_DotNet.Helper.Numerical;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using static DataScience_DotNet.Helper.MathNetExtensions;
using MessagePack;

namespace DataScience_DotNet.Processors.Derivatives
{
    /// <summary>
    /// Norris gap derivative method as described in Isaksson 1992. https://doi.org/10.1366/0003702924444425
    /// This takes byte orders of magnitude for large spectra compared to the other implemented methods
    /// and is not fully optimized.
    /// </summary>
    public class Norris : Transformer<NorrisConfig, Norris>
    {
        private int WindowLength => _Config.WindowLength;
        private int Deriv => _Config.Deriv;
        /// <summary>
        /// Nullable: when unset, results stay per sample step and are not divided by any spacing.
        /// </summary>
        private double? Delta => _Config.Delta;

        [Newtonsoft.Json.JsonIgnore]
        [MessagePack.IgnoreMember]
        public Vector<double> Coeffs => _Coeffs;

        public Norris() { }

        public Norris(NorrisConfig config) : base(config)
        {

        }

        /// <summary>
        /// Transform one spectrun with Norris.
        /// </summary>
        /// <param name="i">spectrum i</param>
        /// <returns>result spectrum i</returns>
        private Task<(int, Vector<double>)> NorrisAsync(int i, Matrix<double> x)
        {
            return Task.Run(() =>
            {
                var TmpX = ConvCppM(x, Coeffs);
                // Scales by the sample spacing; for example, Delta 2 with Deriv 2 divides every
                // value by 4.
                if (Delta != null)
                    TmpX /= Math.Pow((double)Delta, Deriv);
                return (i, TmpX.Row(0));
            });

        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Runs the async work on the thread pool and blocks on Result until every row is done.
            var (XNew, freq) = Task.Run(() =>
            {
                return TransformAsync(spectra.X, spectra.Freq);
            }).Result;
            AlignedSpectra TransformedSpectra = (AlignedSpectra)Transformed(spectra)
                .WithUpdatedFreq(freq)
                .WithUpdatedX(XNew)
                .WithUpdatedSpectralUnit(SpectralUnit.AU);

            return TransformedSpectra;

        }


        /// <summary>
        /// Transform all spectra in X
        /// </summary>
        /// <param name="X">rows are samples</param>
        /// <param name="freq">columns are wavelenghts</param> 
        /// <returns></returns>
        public async Task<(Matrix<double>, Vector<double>)> TransformAsync(Matrix<double> X, Vector<double> freq)
        {
            if (WindowLength > X.ColumnCount)
                throw new ArgumentOutOfRangeException($"{nameof(WindowLength)} should be lower than <= {X.ColumnCount} the number of columns of X ");

            // Half the coefficient span. When Coeffs has odd length k, 2m = k - 1, so each row's
            // length L - k + 1 equals n - m; e.g. k = 5 and L = 10 give m = 2 and 6 columns,
            // matched by freq indices 2 to 7, the window centres.
            int m = (Coeffs.Size() - 1) / 2;
            var L = X.ColumnCount;
            int n = L - m;

            // All row tasks start here, each working on the 1 x L submatrix of row i.
            var TransformTasks = Enumerable.Range(0, X.RowCount).ToArray().Select(i => NorrisAsync(i, X.SubMatrix(i, 1, 0, X.ColumnCount))).ToList();


            Matrix<double> xNew = Matrix<double>.Build.Dense(X.RowCount, n - m);

            //parallelist
            while (TransformTasks.Any())
            {
                //await next task
                Task<(int, Vector<double>)> task = await Task.WhenAny(TransformTasks);
                // Removing the finished task keeps WhenAny from returning it again; rows are
                // placed by index, so completion order does not matter.
                TransformTasks.Remove(task);
                (int i, Vector<double> powerCleanSpectrum) = await task;
                xNew.SetRow(i, powerCleanSpectrum);
            }

            return (xNew, freq.SubVector(m, n - m));
        }

        #region Setup
        /// <summary>
        /// Null until Setup assigns it, yet Coeffs, NorrisAsync and TransformAsync all read it.
        /// </summary>
        protected Vector<double> _Coeffs { get; set; }

        protected override void Setup()
        {
            _Coeffs = GetCoeffs();

        }

        /// <summary>
        /// Function to precompute the coefficients.
        /// </summary>
        /// <returns></returns>
        protected Vector<double> GetCoeffs()
        {
            return CreateFilter();

        }
        protected Vector<double> CreateFilter()
        {
            //k[-j0..jn0]
            Vector<double> f = Vector<double>.Build.Dense(this.WindowLength, 0);
            Vector<double> CstOne = Vector<double>.Build.Dense(1, 1); ;

            Vector<double> k;
            double c;

            //Aliases for easier implementation.
            if (this.Deriv == 1)
            {

                k = Vector<double>.Build.Dense(0);
                // Deriv 1 stencil: -1, WindowLength zeros, then +1, so the two taps are
                // WindowLength + 1 points apart.
                k = k.VectorConcatenate(-1 * CstOne, f, CstOne);
                c = 1;
            }
            else if (this.Deriv == 2)
            {
                k = Vector<double>.Build.Dense(0);
                k = k.VectorConcatenate(CstOne, f, -2 * CstOne, f, CstOne);
                c = 2;
            }
            else if (Deriv == 3)
            {

                k = Vector<double>.Build.Dense(0);
                k = k.VectorConcatenate(-1 * CstOne, f, 3 * CstOne, f, -3 * CstOne, f, CstOne);
                c = 6;
            }
            else
            {

                // Any Deriv other than 1, 2 or 3 uses this fourth-difference stencil.
                k = Vector<double>.Build.Dense(0);
                k = k.VectorConcatenate(CstOne, f, -4 * CstOne, f, 6 * CstOne, f, -4 * CstOne, f, CstOne);
                c = 24;

            }

            var j0 = (k.Size() - 1) / 2;
            var jn = Vector<double>.Build.Dense(k.Size(), i => -j0 + i);//this create a vector from -j0 to jn0.

            // Scales the stencil so that applied to x^Deriv sampled at jn it returns Deriv!, the
            // exact Deriv-th derivative. Example: Deriv 1 with WindowLength 1 gives k = [-1, 0,
            // 1], jn = [-1, 0, 1], denom = 2 and coeffs [-0.5, 0, 0.5].
            double denom = 1.0 / c * k.DotProduct(jn.PointwisePower(this.Deriv));
            var coeffs = k / denom;
            return coeffs;

        }
        #endregion

        #region Convolution
        /// <summary>
        /// Row-wise 'valid' correlation of Mat with vec.
        /// </summary>
        /// <param name="Mat"></param>
        /// <param name="vec"></param>
        /// <returns></returns>
        protected Matrix<double> ConvCppM(Matrix<double> Mat, Vector<double> vec)
        {
            // No kernel flip: result[i, j] is the sum over t of Mat[i, j + t] * vec[t], so
            // coefficients [-0.5, 0, 0.5] give (x[j+2] - x[j]) / 2 with the expected sign; output
            // width is ColumnCount - k + 1.
            int k = vec.Size();
            var n_freq = Mat.ColumnCount;
            var n_spectra = Mat.RowCount;
            var n_freq_new = n_freq - k + 1;

            Matrix<double> result = Matrix<double>.Build.Dense(n_spectra, n_freq_new);
            Matrix<double> c = Matrix<double>.Build.Dense(k, 1, vec.ToArray());
            for (int i = 0; i < n_spectra; i++)
            {
                for (int j = 0; j < n_freq_new; j++)
                {
                    Matrix<double> section = Mat.SubMatrix(i, 1, j, k);
                    result[i, j] = section.Multiply(c)[0, 0];

                }
            }

            return result;
        }
        #endregion

    }
}
