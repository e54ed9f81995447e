/*
 * Configured matrix transformer that also evaluates K on a pair of vectors and on a whole matrix,
 * with Config redeclared to return TConfig.
 */
using System.Linq;
using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using static System.Linq.Enumerable;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IKernel<out TConfig> : IMatrixTransformer, IProcessor<TConfig> where TConfig : IProcessorConfig
    {
        new TConfig Config { get; }

        double K(Vector<double> x0, Vector<double> x1);

        Matrix<double> K(Matrix<double> X);
    }
}
