/*
 * Keeps chosen spectral columns from an explicit list of positions. FeatureSelectByIndexConfig
 * stores the positions and compares them element by element, in order. Transform takes those
 * positions from the matrix and the matching entries from the frequency vector. All other parts of
 * the spectra are carried over through Transformed.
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
    public class FeatureSelectByIndexConfig : ProcessorConfig
    {
        /// <summary>
        /// Zero-based column positions applied to both X and Freq; for example, {0, 3} keeps the
        /// first and fourth columns.
        /// </summary>
        public int[] Index { get; init; }

        public bool Equals(FeatureSelectByIndexConfig other)
        {
            if (other == null)
                return false;

            // Order counts, so {1, 2} and {2, 1} are different configs.
            return Index.SequenceEqual(other.Index);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            var o = other as FeatureSelectByIndexConfig;

            return o == null ? false : this.Equals(o);
        }
    }

    public class FeatureSelectByIndex : Transformer<FeatureSelectByIndexConfig, FeatureSelectByIndex>
    {
        public FeatureSelectByIndex() : base() { }

        public FeatureSelectByIndex(FeatureSelectByIndexConfig config) : base(config) { }


        protected int[] Index => Config.Index;

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Columns come out in the order given by Index, and duplicates repeat a column; the
            // same indices select frequencies so both stay aligned.
            var X = spectra.X.GetColumnMatrix(Index);

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(X).WithUpdatedFreq(spectra.Freq.VectorSub(Index));
        }
    }
}
