/*
 * Standardization helpers for spectra matrices. Scaler subtracts a configured mean and divides by
 * a configured scale, UnScaler applies the inverse (multiply, then add), and UnitScaling divides
 * each row by its Euclidean norm. Both configs must hold mean and scale vectors of equal length. A
 * single-element pair is applied as one scalar to every entry, while a longer pair is applied per
 * column, one entry per feature. Each transformer returns the spectra with new values and the AU
 * unit.
 */
namespace DataScience_DotNet.Processors.Scaling
{
    using DataScience_DotNet.Helper;
    using DataScience_DotNet.Models;
    using MathNet.Numerics.LinearAlgebra;

    using MessagePack;


    [MessagePackObject(true)]
    public class ScalerConfig : ProcessorConfig
    {
        public Vector<double> Mean { get; init; }
        public Vector<double> Scale { get; init; }

        /// <summary>
        /// Mean and Scale must pair entry for entry.
        /// </summary>
        public override void Validate()
        {
            if (Mean.Count != Scale.Count)
            {
                throw new System.ArgumentException("[[Scaler]] Invalid dimensions of Mean and StdDev.");
            }
        }

        public bool Equals(ScalerConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return Mean.AllClose(other.Mean) && Scale.AllClose(other.Scale);
        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return other is ScalerConfig config && Equals(config);
        }
    }

    public class Scaler : Transformer<ScalerConfig, Scaler>
    {
        Vector<double> Mean => _Config.Mean;
        Vector<double> Scale => _Config.Scale;

        public Scaler() { }
        public Scaler(ScalerConfig config) : base(config) { }

        public Matrix<double> Transform(Matrix<double> X)
        {
            // This preallocated matrix is filled only in the per-column branch; the scalar branch
            // replaces it.
            Matrix<double> result = Matrix<double>.Build.Dense(X.RowCount, X.ColumnCount);
            if (Mean.Count == 1)
            {
                result = X.Subtract(Mean.At(0)).Divide(Scale.At(0));
            }
            else
            {
                for (int i = 0; i < X.RowCount; i++)
                {
                    // Example: Mean [1, 2], Scale [2, 4] and row [3, 6] give [(3-1)/2, (6-2)/4] =
                    // [1, 1]. The row length must equal Mean's length.
                    Vector<double> row = X.Row(i).Subtract(Mean).PointwiseDivide(Scale);
                    result.SetRow(i, row);
                }
            }
            return result;
        }
        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var X = Transform(spectra.X);

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(X).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }

    public class UnitScaling : Transformer<NoConfig, UnitScaling>
    {
        public UnitScaling() { _Config = new NoConfig(); }
        public UnitScaling(NoConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Each row is divided by its L2 norm, so [3, 4] becomes [0.6, 0.8].
            Matrix<double> scaled_X = spectra.X.NormalizeRows(2.0d);

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(scaled_X).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }

    [MessagePackObject(true)]
    public class UnScalerConfig : ProcessorConfig
    {
        public Vector<double> Mean { get; init; }
        public Vector<double> Scale { get; init; }

        /// <summary>
        /// This is the same length rule as in ScalerConfig, so a Scaler config and an UnScaler
        /// config built from the same vectors undo each other.
        /// </summary>
        public override void Validate()
        {
            if (Mean.Count != Scale.Count)
            {
                throw new System.ArgumentException("[[UnScaler]] Invalid dimensions of Mean and StdDev.");
            }
        }

        public bool Equals(UnScalerConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return Mean.AllClose(other.Mean) && Scale.AllClose(other.Scale);
        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return other is UnScalerConfig config && Equals(config);
        }
    }

    public class UnScaler : Transformer<UnScalerConfig, UnScaler>
    {
        Vector<double> Mean => _Config.Mean;
        Vector<double> Scale => _Config.Scale;

        public UnScaler() { }
        public UnScaler(UnScalerConfig config) : base(config) { }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            Matrix<double> unscaled_X = Matrix<double>.Build.Dense(spectra.X.RowCount, spectra.X.ColumnCount);

            if (Mean.Count == 1)
            {
                // This inverts the Scaler formula as x * scale + mean, so with scale 2 and mean 1
                // a value of 1 returns to 3.
                unscaled_X = spectra.X.Multiply(Scale.At(0)).Add(Mean.At(0));
            }
            else
            {
                for (int i = 0; i < spectra.X.RowCount; i++)
                {
                    // With the same Mean and Scale as a Scaler, the row [1, 1] maps back to [3,
                    // 6], undoing that transform.
                    Vector<double> row = spectra.X.Row(i).PointwiseMultiply(Scale).Add(Mean);
                    unscaled_X.SetRow(i, row);
                }
            }

            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(unscaled_X).WithUpdatedSpectralUnit(SpectralUnit.AU);
        }
    }
}
