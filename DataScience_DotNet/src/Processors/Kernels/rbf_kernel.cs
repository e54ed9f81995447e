/*
 * Radial basis function kernel K = exp(-Gamma * |x1 - x0|^2), with its config. Identical vectors
 * give 1, and the value falls toward 0 as the vectors move apart.
 */
using System;
using MessagePack;
using MathNet.Numerics.LinearAlgebra;
using DataScience_DotNet.Helper;

namespace DataScience_DotNet.Processors.Kernels
{
    [MessagePackObject(true)]
    public class RbfKernelConfig : ProcessorConfig
    {
        public double Gamma { get; init; }

        public bool Equals(RbfKernelConfig other)
        {
            if (other == null) { return false; }
            return Gamma.IsClose(other.Gamma);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is RbfKernelConfig config && this.Equals(config);
        }

        public override int GetHashCode() =>
            Gamma.GetHashCode();
    }

    public class RbfKernel : Kernel<RbfKernelConfig, RbfKernel>
    {
        public RbfKernel() : base() {}
        public RbfKernel(RbfKernelConfig config) : base(config) {}

        public override double K(Vector<double> x0, Vector<double> x1)
        {
            // The difference dotted with itself is the squared Euclidean distance: a difference of
            // (1, 2) gives 5, and with Gamma 0.1 the kernel is exp(-0.5), about 0.607.
            Vector<double> tmp = x1.Subtract(x0);
            return Math.Exp(-Config.Gamma * tmp.DotProduct(tmp));
        }
    }
}
