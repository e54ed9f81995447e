/*
 * Base for kernel processors: subclasses supply the pairwise kernel K on two vectors, and this
 * class builds the Gram matrix from it, which also serves as the transform output.
 */
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// The abstract implemenation of <see cref="IKernel{TConfig}"/> with base class <see cref="Processor{TConfig, TProcessor}"/>
    /// </summary>
    public abstract class Kernel<TConfig, TProcessor> : Processor<TConfig, TProcessor>, IKernel<TConfig>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public Kernel() : base() { }

        public Kernel(TConfig config) : base(config) { }

        /// <inheritdoc />
        public abstract double K(Vector<double> x0, Vector<double> x1);

        /// <inheritdoc />
        public Matrix<double> K(Matrix<double> X)
        {
            // Square n by n where n is the row count, since each row of X is one sample.
            Matrix<double> gram = Matrix<double>.Build.Dense(X.RowCount, X.RowCount);
            for (int i = 0; i < X.RowCount; i++)
            {
                gram[i, i] = K(X.Row(i), X.Row(i));
                // Only the upper triangle is computed and mirrored into the lower, so the kernel
                // is treated as symmetric and called n(n+1)/2 times; for 3 rows that is 6 calls
                // instead of 9.
                for (int j = i + 1; j < X.RowCount; j++)
                {
                    gram[i, j] = gram[j, i] = K(X.Row(i), X.Row(j));
                }
            }
            return gram;
        }

        /// <inheritdoc />
        public Matrix<double> Transform(Matrix<double> X)
        {
            // The output width equals the input row count, not its column count.
            return K(X);
        }
    }
}
