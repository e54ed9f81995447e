using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>Represents a feature matrix transformer.</summary>
    public interface IMatrixTransformer
    {
        /// <summary>
        /// Maps a feature matrix to a transformed matrix.
        /// </summary>
        Matrix<double> Transform(Matrix<double> X);
    }
}
