/*
 * Removes a baseline from each spectrum by repeatedly projecting it onto an orthonormal polynomial
 * basis and clipping it to that fit, then subtracting the final fit. The basis is built once per
 * call and shared by all rows.
 */
using System;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;
using MathNet.Numerics.Statistics;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Baseline
{
    public class Modpolyfit : Transformer<ModpolyfitConfig, Modpolyfit>
    {
        #region Properties
        private int Degree => _Config.Degree;
        private double Gradient => _Config.Gradient;
        private int Repetitions => _Config.Repetitions;
        #endregion

        #region Constructors
        /// <summary>
        /// Baseline Correction Using Modified Polynomial Fit
        /// </summary>
        public Modpolyfit() : base() { }
        /// <summary>
        /// Baseline Correction Using Modified Polynomial Fit configured by <paramref name="config"/>
        /// </summary>
        public Modpolyfit(ModpolyfitConfig config) : base(config) { }
        #endregion

        #region Methods
        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Only the point count of Freq is used, so the basis depends on positions, not
            // frequency values.
            var vec = MathNetExtensions.Arange(1, spectra.Freq.Count + 1);
            // The first column of Q is already constant with unit norm up to sign, so the
            // following line makes it positive.
            var p = Poly(vec, Degree);
            // Add weight on constant term
            p.SetColumn(0, Vector<double>.Build.Dense(p.RowCount, 1 / Math.Sqrt(spectra.X.ColumnCount)));
            // Resulting baseline
            var newX = Matrix<double>.Build.Dense(spectra.X.RowCount, spectra.X.ColumnCount);
            // Loop all spectra
            foreach (var (i, x) in spectra.X.EnumerateRowsIndexed())
            {
                // Set Xc
                var Xc = x;
                // Set X0
                var X0 = Vector<double>.Build.Dense(Xc.Count);
                // Set Poly_X
                var Poly_X = Vector<double>.Build.Dense(Xc.Count);
                // Runs at most Repetitions + 1 passes.
                for (int j = 0; j <= Repetitions; j++)
                {
                    // With orthonormal columns, p times p-transpose projects Xc onto the
                    // polynomial span.
                    Poly_X = p.Multiply(p.Transpose().Multiply(Xc));
                    // Points above the fit are cut down to it, while points below keep their raw
                    // value.
                    X0 = x.PointwiseMinimum(Poly_X);
                    // Sums the relative change of every point between passes.
                    var gradient = X0.Subtract(Xc).PointwiseDivide(Xc).PointwiseAbs().Sum();
                    if (gradient < Gradient)
                    {
                        break;
                    }
                    Xc = X0;
                }
                // The fit, not the clipped signal, is kept as the baseline.
                newX.SetRow(i, Poly_X);
            }
            return (AlignedSpectra)Transformed(spectra)
                .WithUpdatedX(spectra.X.Subtract(newX));
        }

        protected Matrix<double> Poly(Vector<double> vec, int degree) {
            // Centering first, e.g. 1..5 becomes -2..2, keeps the power columns better conditioned
            // before thin QR.
            vec = vec.Subtract(Statistics.Mean(vec));
            var result = Matrix<double>.Build.Dense(vec.Count, degree + 1, 0);
            for (int i = 0; i < degree + 1; i++) {
                result.SetColumn(i, vec.PointwisePower(i));
            }
            return result.QR(QRMethod.Thin).Q;
        }
        #endregion
    }
}
