/*
 * Projects spectra onto stored principal-component loadings: each row of X is first scaled with
 * the stored mean and standard deviation, then multiplied by the loadings. Setup turns the config
 * into a Scaler and a MatrixMultiplication processor held in fields. Transform chains those two,
 * so Setup must have run before Transform is called.
 */
using DataScience_DotNet.Processors.Basic;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Scaling;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.DimensionReduction
{
    [MessagePackObject(true)]
    public class PCAConfig
        : ProcessorConfig
    {
        public Matrix<double> Loadings { get; init; }
        public Vector<double> X_Mean { get; init; }
        public Vector<double> X_Std { get; init; }

        /// <summary>
        /// All three stored arrays must match the other config's within 1e-6 for the two configs to
        /// count as equal.
        /// </summary>
        public bool Equals(PCAConfig other)
        {
            if (other == null)
            {
                return false;
            }

            else
            {
                return Loadings.AllClose(other.Loadings, 1e-6) &&
                    X_Mean.AllClose(other.X_Mean, 1e-6) &&
                    X_Std.AllClose(other.X_Std, 1e-6);
            }
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is PCAConfig typed &&
                Equals(typed);
        }
    }

    public class PCA
        : Transformer<PCAConfig, PCA>
    {

        private MatrixMultiplication matmul;
        private Scaler scaler;

        public PCA() : base()
        {

        }

        public PCA(PCAConfig config) : base(config)
        {

        }

        /// <summary>
        /// Reads all three config arrays, so they must be set before the processor is set up.
        /// </summary>
        protected override void Setup()
        {
            scaler = new Scaler
            (
                new ScalerConfig
                {
                    Mean = Config.X_Mean,
                    Scale = Config.X_Std
                }
            );

            // The loadings are applied transposed and from the right, as set by these flags on the
            // multiplication processor.
            matmul = new MatrixMultiplication
            (
                new MatrixMultiplicationConfig
                {
                    Factor = Config.Loadings,
                    Transpose = true,
                    FromRight = true

                }
            );
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Only X is scaled here. The scaled matrix is put back into the result of
            // Transformed(spectra), so the multiplication step receives a full AlignedSpectra.
            var normed = scaler.Transform(spectra.X);
            var pipe = Transformed(spectra).WithUpdatedX(normed);
            return matmul.Transform(pipe);
        }
    }
}
