/*
 * Linear kernel: K is the plain dot product of the two vectors and takes no parameters, so the
 * parameterless constructor installs a NoConfig itself.
 */
using MessagePack;
using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors.Kernels
{
    public class LinearKernel : Kernel<NoConfig, LinearKernel>
    {
        public LinearKernel() { _Config = new NoConfig(); }
        public LinearKernel(NoConfig config) : base(config) { }

        public override double K(Vector<double> x0, Vector<double> x1)
        {
            return x0.DotProduct(x1);
        }
    }
}
