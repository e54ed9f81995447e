/*
 * Scatter corrections that rewrite each spectrum row and give the result the AU unit.
 * MultipleScatterCorrection fits every row as an offset plus a slope times a reference spectrum,
 * using the configured reference or else the column mean of the input, and then removes that
 * offset and slope. RobustNormalVariate centers each row on a quantile and scales by the spread of
 * the values at or below it. StandardNormalVariate uses the row mean and sample standard
 * deviation.
 */
namespace DataScience_DotNet.Processors.ScatterCorrection
{
    using DataScience_DotNet.Helper;
    using DataScience_DotNet.Models;
    using MathNet.Numerics.LinearAlgebra;
    using MathNet.Numerics.LinearAlgebra.Double;
    using MathNet.Numerics.Statistics;
    using System.Linq;

    using MessagePack;

    [MessagePackObject(true)]
    public class MultipleScatterCorrectionConfig : ProcessorConfig
    {

        // This is the reference to create the correction matrix
        // This is of the same size as the spectra
        public Vector<double> Reference { get; init; }

        public bool Equals(MultipleScatterCorrectionConfig other)
        {
            if (other == null)
            {
                return false;
            }
            // Two missing references count as equal, one missing reference as unequal, and two
            // present ones are compared with AllClose.
            bool EqualsReference = (Reference != null && other.Reference != null) ?
                Reference.AllClose(other.Reference) :
                Reference == null && other.Reference == null;

            return EqualsReference;
        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return other is MultipleScatterCorrectionConfig config && Equals(config);
        }
    }


    /// <summary>
    /// msc:
    /// 
    /// => the reference spectrum x0 is the configured reference, or the mean of the spectra if none is given.
    /// 
    /// 1) construct z-matrix as hstack of a column of ones with the reference spectrum x0.
    /// 
    /// 2) calculate offset and slope coefficients for each spectrum by solving
    ///  (z# * z) c = (spectra * z)#
    /// 
    /// 3) correct each spectrum by subtracting its offset and dividing by its slope.
    /// </summary>
    public class MultipleScatterCorrection : Transformer<MultipleScatterCorrectionConfig, MultipleScatterCorrection>
    {
        public MultipleScatterCorrection() { }
        public MultipleScatterCorrection(MultipleScatterCorrectionConfig config) : base(config) { }


        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Z has one row per feature and two columns: ones for the offset and the reference for
            // the slope.
            Matrix<double> Z = ConstructZ(spectra);

            // Least squares: Z^T Z is 2 x 2 and X*Z is samples x 2. Solving against its transpose
            // and transposing back gives one row per sample, with the offset in column 0 and the
            // slope in column 1.
            Matrix<double> fittingCoefficients = Z.TransposeThisAndMultiply(Z)
                .Solve(spectra.X.Multiply(Z).Transpose())
                .Transpose();


            // Bias and offset correction is applied for each sample
            Matrix<double> correctedX = Matrix<double>.Build.Dense(spectra.X.RowCount, spectra.X.ColumnCount);

            int indexColumn = 0;
            // Each feature column holds one value per sample, and each sample's own offset is
            // subtracted and its slope divided out. indexColumn tracks the target column alongside
            // the enumeration.
            foreach (var column in spectra.X.EnumerateColumns(0, spectra.X.ColumnCount))
            {
                // Example: reference [1, 2, 3] and spectrum [3, 5, 7] fit offset 1 and slope 2, so
                // the corrected row is [(3-1)/2, (5-1)/2, (7-1)/2] = [1, 2, 3].
                var x = column.Subtract(fittingCoefficients.Column(0)).PointwiseDivide(fittingCoefficients.Column(1));
                correctedX.SetColumn(indexColumn, x);
                indexColumn++;
            }

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(correctedX).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }


        protected Matrix<double> ConstructZ(AlignedSpectra spectra)
        {
            Vector<double> referenceSpectrum = new DenseVector(spectra.X.ColumnCount);
            // Without a configured reference, the mean of the spectra being transformed serves as
            // the reference, so the result depends on the whole batch.
            if (Config.Reference == null)
            {
                referenceSpectrum = spectra.X.ColumnWiseMean();
            }
            else
            {
                // The configured reference is copied into a vector sized by the spectra's column
                // count, so its length must match the number of features.
                Config.Reference.CopyTo(referenceSpectrum);

            }
            Matrix<double> Z = Matrix<double>.Build.Dense(referenceSpectrum.Count, 2);
            Z.SetColumn(0, Vector<double>.Build.Dense(referenceSpectrum.Count, i => 1.0));
            Z.SetColumn(1, referenceSpectrum);

            return Z;
        }

    }

    [MessagePackObject(true)]
    public class RobustNormalVariateConfig : ProcessorConfig
    {
        public double Probability { get; init; }

        public override void Validate()
        {
            // Both bounds are strict. The negated comparisons also reject NaN, because every
            // comparison with NaN is false.
            if (!(Probability < 1) || !(Probability > 0.0))
            {
                throw new System.ArgumentException("[[RNV]] Invalid probability.");
            }
        }

        public bool Equals(RobustNormalVariateConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return other.Probability.IsCloseAbsolute(Probability);
        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return other is RobustNormalVariateConfig config && Equals(config);
        }

    }

    public class RobustNormalVariate : Transformer<RobustNormalVariateConfig, RobustNormalVariate>
    {
        protected double Probability => Config.Probability;

        public RobustNormalVariate() { }
        public RobustNormalVariate(RobustNormalVariateConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            Matrix<double> rnv_values = spectra.X.RowWiseMap(
                row =>
                {
                    Vector<double> centered = row
                    .Subtract(row.QuantileCustom(Probability, QuantileDefinition.R7));

                    // Example with Probability 0.5: the row [1, 2, 3, 4, 5] has R7 quantile 3 and
                    // is centered to [-2, -1, 0, 1, 2]. The values at or below 3 are [1, 2, 3],
                    // with sample standard deviation 1, so the centered row is the result. The
                    // quantile is recomputed for each element in the filter.
                    return centered / row.ToArray().Where(f => f <= row.QuantileCustom(Probability, QuantileDefinition.R7)).StandardDeviation();
                }
            );

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(rnv_values).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }

    public class StandardNormalVariate : Transformer<NoConfig, StandardNormalVariate>
    {
        public StandardNormalVariate() { _Config = new NoConfig(); }
        public StandardNormalVariate(NoConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            Matrix<double> snv_values = spectra.X.RowWiseMap(
                row => row.Subtract(row.Mean()).Divide(row.StandardDeviation())
            );

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(snv_values).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }
}
