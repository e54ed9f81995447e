/*
 * Converts spectra between absorbance and reflectance with base-10 logarithms. By default each
 * value a becomes 10^-a and the result is tagged as reflectance. With Reverse set, each value r
 * becomes -log10(r) and the result is tagged as absorbance. Config equality looks only at the
 * Reverse flag.
 */
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Abstract;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MessagePack;
using System;

namespace DataScience_DotNet.Processors.Spectral
{
    [MessagePackObject(true)]
    public class AbsorbanceToReflectanceConfig : ProcessorConfig
    {
        public bool Reverse { get; set; }

        public bool Equals(AbsorbanceToReflectanceConfig other)
        {
            if (other == null)
                return false;

            return Reverse == other.Reverse;
        }

        /// <summary>
        /// Returns false for null or for a config of any other type, and otherwise compares
        /// Reverse.
        /// </summary>
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            var o = other as AbsorbanceToReflectanceConfig;

            return o == null ? false : this.Equals(o);
        }
    }

    public class AbsorbanceToReflectance : Transformer<AbsorbanceToReflectanceConfig, AbsorbanceToReflectance>
    {
        public AbsorbanceToReflectance() : base() { }

        public AbsorbanceToReflectance(AbsorbanceToReflectanceConfig config) : base(config) { }


        private bool Reverse => _Config.Reverse;

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            if (Reverse)
            {
                // A reflectance of 0.1 gives an absorbance of 1. A value of 0 gives positive
                // infinity, and negative values give NaN.
                var _X = spectra.X.PointwiseLog10() * -1;

                // This branch builds a fresh AlignedSpectra from only X, Freq and FreqUnit, not
                // from Transformed(spectra).
                return new AlignedSpectra(_X, spectra.Freq, spectra.FreqUnit, SpectralUnit.Absorbance);
            }

            var X = Matrix<double>.Build.Dense(spectra.X.RowCount, spectra.X.ColumnCount);
            // Each parallel iteration writes only its own row of the new matrix, so no two
            // iterations touch the same cell; an absorbance of 2 becomes 0.01.
            System.Threading.Tasks.Parallel.For(0, spectra.X.RowCount, i =>
            {
                for (int c = 0; c < spectra.X.ColumnCount; c++)
                {
                    X[i, c] = Math.Pow(10, -1.0 * spectra.X[i, c]);
                }
            });

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(X).WithUpdatedSpectralUnit(SpectralUnit.Reflectance);
        }
    }
}
