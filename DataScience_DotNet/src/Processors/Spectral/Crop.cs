/*
 * Crops spectra to an inclusive frequency window. CropConfig holds the two bounds and compares
 * them with an absolute tolerance. Crop.Transform finds the frequency positions inside the window
 * and takes those same positions from both the matrix columns and the frequency vector. The rest
 * of the spectra is carried over through Transformed. If XMin is greater than XMax, no frequency
 * passes and the result has no columns.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Abstract;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MessagePack;
using System;
using System.Linq;

namespace DataScience_DotNet.Processors.Spectral
{
    [MessagePackObject(true)]
    public class CropConfig : ProcessorConfig
    {
        public double XMin { get; init; }
        public double XMax { get; init; }

        public bool Equals(CropConfig other)
        {
            if (other == null)
                return false;

            // Bounds within 1e-7 of each other count as equal, so 400.0 and 400.00000005 match.
            return Helper.Numerical.IsCloseAbsolute(this.XMin, other.XMin, 1.0E-7)
                && Helper.Numerical.IsCloseAbsolute(this.XMax, other.XMax, 1.0E-7);
        }


        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            // A null or a config of another type makes the cast fail, so it compares unequal.
            var o = other as CropConfig;

            return o == null ? false : this.Equals(o);
        }
    }

    public class Crop : Transformer<CropConfig, Crop>
    {
        public Crop() : base() { }

        public Crop(CropConfig config) : base(config) { }


        private double XMin => _Config.XMin;
        private double XMax => _Config.XMax;

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var X = spectra.X;
            var nCols = X.ColumnCount;

            // Keeps frequencies inside [XMin, XMax] inclusive.
            var keepIdx = spectra.Freq.SelectIndices(d => d >= XMin && d <= XMax).ToArray();
            // The kept frequencies; the result has the same length as keepIdx.
            var freq = spectra.Freq.VectorSub(keepIdx);

            // Every row is kept; only columns are dropped.
            var idx = Enumerable.Range(0, X.RowCount).ToArray();

            // MatrixSub picks the given columns, as VectorSub does on the frequencies, so X and
            // Freq stay aligned.
            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(X.MatrixSub(idx, keepIdx)).WithUpdatedFreq(freq);
        }
    }
}
