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
    [MessagePackObject(true)]
    public class SavitzkyGolayConfig : ProcessorConfig
    {
        /// <summary>
        /// The number of features in the filter window.
        /// </summary>
        public int WindowLength { get; init; }

        /// <summary>
        /// The order of the polynomial used to fit the samples.
        /// `polyorder` must be less than `window_length`
        /// </summary>
        public int PolyOrder { get; init; }

        /// <summary>
        /// The order of the derivative to compute.
        /// This must be a nonnegative integer. 
        /// </summary>
        public int Deriv { get; init; } = 0;

        /// <summary>
        /// The spacing of the samples to which the filter will be applied.
        /// This is only used if deriv > 0.
        /// </summary>
        public double Delta { get; init; }

        public override void Validate()
        {
            // Odd windows have a centre point, which GetCoeffs relies on for the symmetric
            // offsets.
            if (WindowLength % 2 != 1)
                throw new ArgumentException($"{nameof(SavitzkyGolayConfig)}.{nameof(WindowLength)}  Window length has to be odd.");
            if (PolyOrder >= WindowLength)
                throw new ArgumentException($"{nameof(SavitzkyGolayConfig)}.{nameof(PolyOrder)}  Polynomial order must be less than window length.");
            // A fitted polynomial of lower degree than Deriv has a zero derivative, and b[Deriv]
            // would index beyond b.
            if (PolyOrder < Deriv)
                throw new ArgumentException($"{nameof(SavitzkyGolayConfig)}.{nameof(PolyOrder)}  Polynomial order should be greater or equal to order of derivative.");
            if (Deriv < 0)
                throw new ArgumentException($"{nameof(SavitzkyGolayConfig)}.{nameof(Deriv)}  Order of derivative must be a non-negative integer.");
            if (Deriv > 0 && Delta == 0)
                throw new ArgumentException($"{nameof(SavitzkyGolayConfig)}.{nameof(Delta)}  Sample spacing must be non-zero when order of derivative is positive.");

        }

        /// <summary>
        /// Compares equality of two SavitzkyGolayConfig configs.
        /// In order to increase the performance, setting the absoluteTolerance to 1e-07
        /// and thus potentially disregarding many fine differences between these configs 
        /// could be reasonable in many cases.
        /// </summary>
        /// <returns>Can still result in false positives for large struts</returns>
        public bool Equals(SavitzkyGolayConfig other)
        {
            if (other == null) return false;
            return (
                this.WindowLength == other.WindowLength &&
                this.PolyOrder == other.PolyOrder &&
                this.Deriv == other.Deriv &&
                IsCloseAbsolute(Delta, other.Delta, absoluteTolerance: 1e-07)
            );

        }

        /// <summary>
        /// Compares equality of two SavitzkyGolayConfig configs.
        /// In order to increase the performance, setting the absoluteTolerance to 1e-07
        /// and thus potentially disregarding many fine differences between these configs 
        /// could be reasonable in many cases.
        /// </summary>
        /// <returns>Can still result in false positives for large struts</returns>
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            var y = other as SavitzkyGolayConfig;
            return y != null && Equals(y);

        }

    }

    /// <summary>
    /// Python's savgol_filter.
    /// </summary>
    public class SavitzkyGolay : Transformer<SavitzkyGolayConfig, SavitzkyGolay>
    {
        private int WindowLength => _Config.WindowLength;
        private int PolyOrder => _Config.PolyOrder;
        private int Deriv => _Config.Deriv;
        private double Delta => _Config.Delta;

        [Newtonsoft.Json.JsonIgnore]
        [MessagePack.IgnoreMember]
        public Vector<double> Coeffs => _Coeffs;

        public SavitzkyGolay() { }

        public SavitzkyGolay(SavitzkyGolayConfig config) : base(config)
        {

        }

        /// <summary>
        /// Transform one spectrun with SavitzkyGolay.
        /// </summary>
        /// <param name="i">spectrum i</param>
        /// <returns>result spectrum i</returns>
        private Task<(int, Vector<double>)> SavitzkyGolayAsync(int i, Vector<double> x)
        {
            return Task.Run(() =>
            {
                // The fit uses offsets ordered from +h down to -h, so correlation applies the
                // kernel reversed; (-1)^Deriv restores the sign of odd derivatives.
                var powerCleanSpectrum = Math.Pow(-1.0, Deriv) * x.VectorCorrelated1D(Coeffs);
                return (i, powerCleanSpectrum);
            });

        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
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

            // Validate forbids even lengths, so for WindowLength 7 m is 3.
            int m = (WindowLength - 1) / 2; // half window size
            var L = X.ColumnCount;
            int n = L - m;

            var TransformTasks = Enumerable.Range(0, X.RowCount).ToArray().Select(i => SavitzkyGolayAsync(i, X.Row(i))).ToList();


            Matrix<double> xNew = Matrix<double>.Build.Dense(X.RowCount, n - m);

            //parallelist
            while (TransformTasks.Any())
            {
                //await next task
                Task<(int, Vector<double>)> task = await Task.WhenAny(TransformTasks);
                TransformTasks.Remove(task);
                (int i, Vector<double> powerCleanSpectrum) = await task;
                // The correlation output is assumed to be padded so that rows, offset by 2m, keep
                // only positions covered by a full window; for L 100 and m 3 that is 94 values.
                xNew.SetRow(i, powerCleanSpectrum.SubVector(m + m, n - m));
            }

            // Frequencies drop m at each end, matching the kept samples.
            return (xNew, freq.SubVector(m, n - m));
        }

        #region Setup
        protected Vector<double> _Coeffs { get; set; }

        protected override void Setup()
        {
            _Coeffs = GetCoeffs();

        }

        protected Vector<double> GetCoeffs()
        {
            if (PolyOrder >= WindowLength)
                throw new Exception("Polynomial order may not exceed the window length.");

            if (WindowLength % 2 == 0)
                throw new Exception("Window Length must be odd.");

            var h = WindowLength / 2; //half length

            // Offsets run from +h down to -h; for WindowLength 5 that is 2, 1, 0, -1, -2.
            var A = Arange(WindowLength - h - 1, -h - 1, -1.0);
            var k = Arange(0, PolyOrder + 1, 1);


            // Row i holds the offsets raised to power i, forming the transposed Vandermonde matrix
            // of the least-squares fit.
            var X = Matrix<double>.Build.Dense(k.Size(), A.Size());

            for (int i = 0; i < k.Size(); i++)
            {
                double num = k[i];
                Vector<double> row = A.PointwisePower(num);
                X.SetRow(i, row);
            }



            // Deriv!/Delta^Deriv turns the fitted coefficient of power Deriv into the derivative
            // at the centre, with the sample spacing taken into account; with Deriv 0 this is 1
            // for any Delta.
            double c = MathNet.Numerics.SpecialFunctions.Factorial(Deriv) / Math.Pow(Delta, Deriv);
            Vector<double> b = Vector<double>.Build.Dense(k.Size(), 0);

            b[Deriv] = c;

            var XPinv = X.PseudoInverse();
            // Pseudo-inverse times a unit vector picks out the fitted weights for a single
            // polynomial coefficient, giving one weight per window point.
            var coeffs = XPinv.Multiply(b); //this vectors can be precomputated/hardcoded in some cases

            return coeffs;
        }
        #endregion

    }
}
