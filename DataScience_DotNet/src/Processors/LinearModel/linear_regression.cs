/*
 * Linear regression: Predict returns X·Coeffs + Bias for each row as a single-column matrix, after
 * checking that the coefficient count matches the feature count. The config compares coefficients
 * with AllClose and the bias with an absolute tolerance.
 */
using MessagePack;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors.LinearModel
{

    [MessagePackObject(true)]
    public class LinearRegressionConfig : ProcessorConfig
    {
        public Vector<double> Coeffs { get; init; }
        public double Bias { get; init; }

        public bool Equals(LinearRegressionConfig other)
        {
            if (other == null) { return false; }
            return Coeffs.AllClose(other.Coeffs) && Bias.IsCloseAbsolute(other.Bias);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is LinearRegressionConfig config && this.Equals(config);
        }
    }

    public class LinearRegression : Regressor<LinearRegressionConfig, LinearRegression>
    {
        public LinearRegression() : base() { }
        public LinearRegression(LinearRegressionConfig config) : base(config) { }

        [IgnoreMember]
        public Vector<double> Coeffs { get { return _Config.Coeffs; } }

        [IgnoreMember]
        public double Bias { get { return _Config.Bias; } }

        public override IPredictorResult Predict(Matrix<double> X)
        {
            if (Coeffs.Count != X.ColumnCount)
            {
                throw new System.ArithmeticException("Mismatch between number of features and model coefficients");
            }
            // Example: Coeffs (2, 3), Bias 1 and a row (1, 1) give 2 + 3 + 1 = 6.
            Vector<double> y_hat = X.Multiply(Coeffs).Add(Bias);

            // An n-row input yields an n by 1 matrix, one prediction per row.
            return new RegressorResult
            {
                Predictions = Matrix<double>.Build.DenseOfColumnVectors(new Vector<double>[] { y_hat })
            };
        }
    }
}
