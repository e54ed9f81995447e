using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Models
{
    /// <summary>
    /// The features a predictor works on, one row per sample.
    /// </summary>
    public class FeatureMatrix
    {
        public Matrix<double> X { get; init; }
    }
}
