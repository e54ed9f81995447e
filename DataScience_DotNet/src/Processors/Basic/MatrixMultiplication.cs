/*
 * Multiplies the feature matrix X of aligned spectra by a configured matrix, from the right or
 * from the left. The config holds the matrix and two flags, and compares with other configs using
 * a tolerance on the matrix. Setup reads the config once, transposing the matrix if asked and
 * choosing the multiply strategy. Transform then applies that strategy to each input.
 */
using System;
using System.Linq;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using Newtonsoft.Json;
using static DataScience_DotNet.Helper.Numerical;
using static DataScience_DotNet.Helper.MathNetExtensions;
using MessagePack;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Basic
{
    [MessagePackObject(true)]
    public class MatrixMultiplicationConfig : ProcessorConfig
    {

        /// <summary>
        /// For right multiplication, this matrix (after any transpose) must have as many rows as X
        /// has columns.
        /// </summary>
        public Matrix<double> Factor { get; init; }

        public bool Transpose { get; init; } = false;

        public bool FromRight { get; init; } = true;

        public bool Equals(MatrixMultiplicationConfig other)
        {
            if (other == null) return false;
            // Matrix entries match within an absolute tolerance of 1e-6, while flags must match
            // exactly.
            return (
                this.Factor.AllClose(other.Factor, atol: 1e-06) &&
                this.Transpose == other.Transpose &&
                this.FromRight == other.FromRight
                );

        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            var y = other as MatrixMultiplicationConfig;
            return y != null && Equals(y);
        }
    }
    /// <summary>
    /// Implements matrix Multiplication by a factor. Right multiplication is default.
    /// 
    /// </summary>
    public class MatrixMultiplication : Transformer<MatrixMultiplicationConfig, MatrixMultiplication>
    {

        protected Matrix<double> Factor { get; private set; }

        /// <summary>
        /// Configurable if transformation is performed from the right or left.
        /// </summary>
        protected static AlignedSpectra MultiplyRight(AlignedSpectra spectra, Matrix<double> Factor)
        => (AlignedSpectra)Transformed(spectra)
                .WithUpdatedFreq(Vector<double>.Build.Dense(Factor.ColumnCount))
                .WithUpdatedX(spectra.X.Multiply(Factor));

        /// <summary>
        /// Left multiplication mixes samples rather than features, so Freq is kept, and Factor
        /// needs as many columns as X has rows.
        /// </summary>
        protected static AlignedSpectra MultiplyLeft(AlignedSpectra spectra, Matrix<double> Factor)
        => (AlignedSpectra)Transformed(spectra)
                .WithUpdatedX(Factor.Multiply(spectra.X));

        /// <summary>
        /// Right multiplication of 10 samples by 200 features with a 200 by 5 Factor gives 10 by 5,
        /// and Freq becomes five zeros.
        /// </summary>
        protected Func<AlignedSpectra, Matrix<double>, AlignedSpectra> Multiply;

        public MatrixMultiplication() { }

        public MatrixMultiplication(MatrixMultiplicationConfig config) : base(config)
        {

        }

        protected override void Setup()
        {
            //Matrix to multiply by
            if (Config.Transpose)
                Factor = Config.Factor.Transpose();
            else
                Factor = Config.Factor;

            // The strategy is chosen once in Setup, so Transform is only valid after Setup has
            // run.
            if (Config.FromRight)
                Multiply = MultiplyRight;
            else
                Multiply = MultiplyLeft;
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra) => Multiply(spectra, Factor);



    }
}
