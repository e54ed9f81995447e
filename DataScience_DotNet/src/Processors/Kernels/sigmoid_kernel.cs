/*
 * Sigmoid kernel K = tanh(Gamma * x0·x1 + Bias), so every value lies strictly between -1 and 1,
 * with its config. The config compares Gamma and Bias with IsClose.
 */
using System;
using MessagePack;
using MathNet.Numerics.LinearAlgebra;
using DataScience_DotNet.Helper;

namespace DataScience_DotNet.Processors.Kernels
{
    [MessagePackObject(true)]
    public class SigmoidKernelConfig : ProcessorConfig
    {
        public double Gamma { get; init; }
        public double Bias { get; init; }

        public bool Equals(SigmoidKernelConfig other)
        {
            if (other == null) { return false; }
            return Gamma.IsClose(other.Gamma)
                && Bias.IsClose(other.Bias);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is SigmoidKernelConfig config && this.Equals(config);
        }

        public override int GetHashCode() =>
            (Gamma, Bias).GetHashCode();
    }

    public class SigmoidKernel : Kernel<SigmoidKernelConfig, SigmoidKernel>
    {
        public SigmoidKernel() : base(){ }
        public SigmoidKernel(SigmoidKernelConfig config) : base(config){ }

        public override double K(Vector<double> x0, Vector<double> x1)
        {
            // Example: Gamma 1, a dot product of 0 and Bias 0 give tanh(0) = 0, and a large
            // positive argument approaches 1.
            return Math.Tanh(Config.Gamma * x0.DotProduct(x1) + Config.Bias);
        }
    }
}
