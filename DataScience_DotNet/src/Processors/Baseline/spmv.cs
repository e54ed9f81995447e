/*
 * Removes a polynomial baseline from each spectrum. Each configured frequency range becomes one
 * anchor point: the mean frequency and mean intensity of the channels inside it. A polynomial of
 * degree deg is fitted through these anchors by least squares and subtracted across the whole
 * axis. Transform first builds a 0/1 channel mask per range from the spectra's Freq into the
 * Coefficients field. It then corrects each row in its own task and puts the rows back by index.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Threading.Tasks;

using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearRegression;
using MathNet.Numerics;
using MessagePack;

using DataScience_DotNet.Helper;

using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Baseline
{
    public class SPMVCoefficients
    {
        public int n { get; protected set;  }
        public Matrix<double> m { get; protected set;  }
        public Vector<double> freq { get; protected set;  }
        /// <param name="ranges">Ranges to baseline</param>
        /// <param name="freq">Frequency axis of the spectra</param>
        public static SPMVCoefficients Create(Matrix<double> ranges, Vector<double> freq)  
        {
            var matrix = Matrix<double>.Build.Dense(ranges.RowCount, freq.Size());
            for (var i=0; i<ranges.RowCount; i++)
            {
                var coef = Vector<double>.Build.Dense(
                    freq.Size(), 
                    (d) => Convert.ToInt32(freq[d] >= ranges[i, 0] && freq[d] <= ranges[i, 1]));
                matrix.SetRow(i, coef);
            }
            return new SPMVCoefficients{
                n = freq.Size(),
                m = matrix,
                freq = freq
            };
        }
    }

    [MessagePackObject(true)]
    public class SPMVConfig : ProcessorConfig
    {
        public int deg { get; init ; } = 1;

        public Matrix<double> ranges { get; init; }

        public override void Validate()
        {
            if(ranges.ColumnCount != 2 )
            {
                throw new System.ArgumentException("SPMVConfig.ranges  ranges must have two entries per row");
            }
            // This counts rows whose upper bound is strictly greater than their lower bound, and
            // every row must pass. The order between different rows is not checked.
            if (ranges.RowWiseApply(d => Convert.ToDouble(d[1] > d[0])).Sum() != ranges.RowCount)
            {
                throw new System.ArgumentException("SPMVConfig.ranges  rows in ranges must be in monotonically increasing order");
            }
            // A degree-deg polynomial needs at least deg+1 anchors, so deg = 1 requires two
            // ranges.
            if(ranges.RowCount < deg + 1)
            {
                throw new System.ArgumentException("SPMVConfig.ranges number of rows in ranges must exceed order");
            }
        }

        public bool Equals(SPMVConfig other)
        {
            if(other==null)
            {
                return false;
            }
            // deg is compared with an absolute tolerance and ranges element-wise within 1e-06, so
            // configs that differ only by rounding count as equal.
            return Numerical.IsCloseAbsolute(deg, other.deg, 1e-07) &&
                MathNetExtensions.AllClose(ranges, other.ranges, 1e-06);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if(other==null)
            {
                return false;
            }
            var cast = other as SPMVConfig;
            return cast != null && Equals(cast);
        }
    }

    public class SPMV: Transformer<SPMVConfig, SPMV>
    {

        private SPMVCoefficients Coefficients; 

        private Matrix<double> ranges => _Config.ranges;
        private int deg => _Config.deg;


        public SPMV(): base() {}

        public SPMV(SPMVConfig config) : base(config) {}

        private Task<(int , Vector<double>)> SPMVAsync(int i, Vector<double> x)
        {
            return Task.Run(() => {
                Vector<double> baseRow = Corrected(x);
                return (i, baseRow);
            });

        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Coefficients is instance state read by Corrected inside every row task, so it must
            // be built before TransformAsync starts.
            Coefficients = SPMVCoefficients.Create(ranges, spectra.Freq);
            (Matrix<double> X, Vector<double> freq) = Task.Run(() => TransformAsync(spectra.X, spectra.Freq)).Result;
            return (AlignedSpectra)Transformed(spectra).WithUpdatedFreq(freq).WithUpdatedX(X);
        }

        public async Task<(Matrix<double>, Vector<double>)> TransformAsync(Matrix<double> X, Vector<double> freq)
        {
            var TransformTasks = Enumerable.Range(0, X.RowCount).ToArray().Select(
                i => SPMVAsync(i, X.Row(i))).ToList();
            Matrix<double> xNew = Matrix<double>.Build.Dense(X.RowCount, X.ColumnCount);
            while (TransformTasks.Any())
            {
                // Tasks can finish in any order. Carrying the row index in the task result puts
                // each corrected row back in its original position.
                Task<(int, Vector<double>)> finishedTask = await Task.WhenAny(TransformTasks);
                TransformTasks.Remove(finishedTask);
                var (i ,baselinedRow) = await finishedTask;
                xNew.SetRow(i, baselinedRow);
            }
            return (xNew, freq);
        }

        protected Vector<double> Corrected(Vector<double> x)
        {
            Vector<double> ya = Vector<double>.Build.Dense(ranges.RowCount);
            Vector<double> xa = Vector<double>.Build.Dense(ranges.RowCount);
            var _Coefficients = Coefficients.m;
            var freq = Coefficients.freq;

            for (int j=0; j< ranges.RowCount; j++)
            {
                var coef = _Coefficients.Row(j);
                // Dividing the masked sum by the mask's channel count gives the mean intensity in
                // range j. A range that covers no channel gives 0/0, so NaN.
                ya[j] = x.DotProduct(coef) / coef.Sum();
                xa[j] = freq.DotProduct(coef) / coef.Sum();
            }
            // Fit.Polynomial returns coefficients in ascending powers, which is the order
            // Polynomial.Evaluate expects. With deg = 1 and two anchors, this is the line through
            // both.
            var poly_coeffs = Fit.Polynomial(xa.ToArray(), ya.ToArray(), deg, DirectRegressionMethod.QR);
            var baselineFit = Vector<double>.Build.Dense(Coefficients.n, d => Polynomial.Evaluate(freq[d], poly_coeffs));
            return x - baselineFit; 
        }
    }
}
