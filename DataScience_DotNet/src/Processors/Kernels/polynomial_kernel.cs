/*
 * Polynomial kernel K = (Gamma * x0·x1 + Bias)^Degree, with its config. For example, Gamma 0.5,
 * dot product 4, Bias 1 and Degree 2 give (2 + 1)^2 = 9. The config compares Gamma and Bias with a
 * tolerance and Degree exactly.
 */
using System;
using MathNet.Numerics.LinearAlgebra;
using DataScience_DotNet.Helper;
using MessagePack;

namespace DataScience_DotNet.Processors.Kernels
{
    [MessagePackObject(true)]
    public class PolynomialKernelConfig : ProcessorConfig
    {
        public double Gamma { get; init; }
        public double Bias { get; init; }
        public int Degree { get; init; }

        /// <summary>
        /// Rejects degrees below 1, e.g. 0 or negative values, before the kernel is used.
        /// </summary>
        public override void Validate()
        {
            if (Degree < 1) { throw new ArgumentException("Invalid degree for polynomial kernel."); }
        }

        /// <summary>
        /// Doubles are compared with IsClose, the integer Degree exactly.
        /// </summary>
        public bool Equals(PolynomialKernelConfig other)
        {
            if (other == null) { return false; }
            return Gamma.IsClose(other.Gamma)
                && Bias.IsClose(other.Bias)
                && Degree == other.Degree
                ;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is PolynomialKernelConfig config && this.Equals(config);
        }

        public override int GetHashCode() =>
            (Gamma, Bias, Degree).GetHashCode();
    }

    public class PolynomialKernel : Kernel<PolynomialKernelConfig, PolynomialKernel>
    {
        public PolynomialKernel() : base() { }
        public PolynomialKernel(PolynomialKernelConfig config) : base(config) { }

        public override double K(Vector<double> x0, Vector<double> x1)
        {
            return Math.Pow(Config.Gamma * x0.DotProduct(x1) + Config.Bias, Config.Degree);
        }
    }
}
