/*
 * Applies a stored linear model. The config carries per-column X means and standard deviations, a
 * Y mean and a coefficient vector, and is serialised with MessagePack keyed by member names. Setup
 * turns the X statistics into a Scaler. Predict transforms the input with it, multiplies by the
 * coefficients and adds the Y mean, giving one prediction per input row in a single-column matrix.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Processors.Scaling;
using static DataScience_DotNet.Helper.Numerical;
using static DataScience_DotNet.Helper.MathNetExtensions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.Statistics;
using MessagePack;

namespace DataScience_DotNet.Processors.CrossDecomposition
{
    [MessagePackObject(true)]
    public class PLSRegressionConfig : ProcessorConfig
    {

        public Vector<double> X_Mean { get; init; }

        public Vector<double> X_Std { get; init; }

        public double Y_Mean { get; init; }

        public Vector<double> Coeffs { get; init; }

        public bool Equals(PLSRegressionConfig other)
        {
            // Null gives false, so a config never equals a missing one.
            if (other == null) return false;
            // Vectors are compared element-wise within 1e-6 and Y_Mean within 1e-7, so small
            // differences from serialization round trips still count as equal.
            return (
                this.X_Mean.AllClose(other.X_Mean, atol: 1e-06) &&
                this.X_Std.AllClose(other.X_Std, atol: 1e-06) &&
                IsCloseAbsolute(Y_Mean, other.Y_Mean, absoluteTolerance: 1e-07) &&
                this.Coeffs.AllClose(other.Coeffs, atol: 1e-06)
                );

        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            var y = other as PLSRegressionConfig;
            return y != null && Equals(y);
        }
    }
    public class PLSRegression : Regressor<PLSRegressionConfig, PLSRegression>
    {
        /// <summary>
        /// Built in Setup from the config's X statistics; Predict reads it through Scaler, so Setup
        /// has to run first.
        /// </summary>
        private Scaler _scaler;

        public PLSRegression() { }

        public PLSRegression(PLSRegressionConfig config) : base(config)
        {

        }

        protected override void Setup()
        {
            _scaler = new Scaler(new ScalerConfig
            {

                Mean = _Config.X_Mean,
                Scale = _Config.X_Std,
            });
        }

        [IgnoreMember]
        public Scaler Scaler => _scaler;

        [IgnoreMember]
        public double Y_Mean => _Config.Y_Mean;

        [IgnoreMember]
        public Vector<double> Coeffs => _Config.Coeffs;

        /// <summary>
        /// Example: a scaled row [1, 2] with Coeffs [0.5, 0.25] and Y_Mean 3 gives 1*0.5 + 2*0.25 +
        /// 3 = 4. X needs as many columns as Coeffs has entries.
        /// </summary>
        public override IPredictorResult Predict(Matrix<double> X)
        {
            var XNew = Scaler.Transform(X);
            var y = XNew.Multiply(Coeffs).Add(Y_Mean);
            return new RegressorResult()
            {
                Predictions = Matrix<double>.Build.DenseOfColumnVectors(y)
            };
        }
    }
}
