/*
 * Row-wise normalizations of a spectra matrix, each returning the spectra with new values and the
 * AU unit. PQN builds on TotalIntensity: rows are first scaled to unit sum, then a median
 * reference spectrum is formed across samples, and each row is divided by the median of its
 * quotients against that reference. Zero2One instead rescales each row to span zero to one.
 */
namespace DataScience_DotNet.Processors.Normalize
{
    using DataScience_DotNet.Helper;

    using DataScience_DotNet.Models;
    using MathNet.Numerics.LinearAlgebra;

    using System.Linq;

    public class PQN : Transformer<NoConfig, PQN>
    {
        public PQN() { _Config = new NoConfig(); }
        public PQN(NoConfig config) : base(config) { }
        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var ti = new TotalIntensity();
            var X = ti.Transform(spectra).X;
            // Absolute and plain column sums differ only if some entry is negative. In that case
            // the smallest entry in the whole matrix is subtracted everywhere, so that entry
            // becomes zero.
            if (!X.ColumnAbsoluteSums().Equals(X.ColumnSums()))
                X = X.Subtract(Vector<double>.Build.DenseOfEnumerable(X.EnumerateRows().Select(row => row.Min())).Minimum());

            // The reference spectrum holds the per-column median across all samples.
            var referenceSpectrum = Vector<double>.Build.Dense(X.ColumnCount);

            foreach (var (index, value) in X.EnumerateColumnsIndexed())
            {
                referenceSpectrum[index] = value.Median();
            }

            var quotientMatrix = Matrix<double>.Build.Dense(X.RowCount, X.ColumnCount);
            foreach (var (index, value) in X.EnumerateRowsIndexed())
            {
                // Example: row [2, 4] over reference [1, 2] gives quotients [2, 2]. Their median 2
                // becomes that row's divisor, and the later division turns the row into [1, 2].
                quotientMatrix.SetRow(index, value.PointwiseDivide(referenceSpectrum));
            }

            var scalar = Vector<double>.Build.Dense(quotientMatrix.RowCount);
            foreach (var (index, value) in quotientMatrix.EnumerateRowsIndexed())
            {
                scalar[index] = value.Median();
            }

            foreach (var (index, value) in X.EnumerateRowsIndexed())
            {
                X.SetRow(index, value.Divide(scalar[index]));
            }

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(X).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }

    public class TotalIntensity : Transformer<NoConfig, TotalIntensity>
    {
        public TotalIntensity() { _Config = new NoConfig(); }
        public TotalIntensity(NoConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Each row is divided by its own sum, so [1, 3] becomes [0.25, 0.75].
            var result = spectra.X.RowWiseMap(row => row.Divide(row.Sum()));
            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(result).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }

    public class Zero2One : Transformer<NoConfig, Zero2One>
    {
        public Zero2One() { _Config = new NoConfig(); }
        public Zero2One(NoConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var result = spectra.X.RowWiseMap(row => NormalizeZeroToOne(row));
            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(result).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }

        protected Vector<double> NormalizeZeroToOne(Vector<double> vector)
        {
            // move min to zero
            Vector<double> new_vec = vector.Subtract(vector.Minimum());
            // Example: [2, 4, 6] shifts to [0, 2, 4] and is divided by 4 to give [0, 0.5, 1]. A
            // constant row becomes zero over zero.
            return new_vec.Divide(new_vec.Maximum());
        }
    }
}
