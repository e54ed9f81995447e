/*
 * Defines outlier filters for spectra that remove rows of the spectral matrix X. Each filter pairs
 * a MessagePack config with a transformer and returns the surviving rows through
 * Transformed(spectra).WithUpdatedX. The absorbance filter drops rows with too large a share of
 * values outside a value window. The feature-range filter drops rows where any chosen feature
 * leaves its own range. The variance filter keeps or drops rows by comparing a row-wise spread
 * measure with a threshold, and it picks that measure in Setup, so Transform relies on Setup
 * having run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Processors.Scaling;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using Newtonsoft.Json;
namespace DataScience_DotNet.Processors.Spectral.Outliers
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class CleanOutlierByAbsorbanceConfig : OutlierTransformerConfig
    {
        public double? LowerBoundary { get; init; }

        public double? UpperBoundary { get; init; }

        public double ExpellRatio { get; init; }

        public override void Validate()
        {
            // At least one bound is required, because a missing bound is later replaced by the
            // data's own minimum or maximum, which no value can fall outside of.
            if (LowerBoundary == null && UpperBoundary == null)
            {
                throw new ArgumentException("CleanOutlierByAbsorbanceConfig.LowerBoundary and CleanOutlierByAbsorbanceConfig.UpperBoundary cannot be both null.");
            }
        }

        public bool Equals(CleanOutlierByAbsorbanceConfig other)
        {
            if (other == null)
            {
                return false;
            }
            // Two nullable bounds match when both are null, or when both are set and close within
            // the absolute tolerance; one null and one set do not match.
            var boundaryOneEqual = (LowerBoundary != null && other.LowerBoundary != null) ? Numerical.IsCloseAbsolute(LowerBoundary.Value, other.LowerBoundary.Value) :
                (LowerBoundary == null && other.LowerBoundary == null);
            var boundaryTwoEqual = (UpperBoundary != null && other.UpperBoundary != null) ? Numerical.IsCloseAbsolute(UpperBoundary.Value, other.UpperBoundary.Value) :
                (UpperBoundary == null && other.UpperBoundary == null);
            return boundaryOneEqual && boundaryTwoEqual && Numerical.IsCloseAbsolute(ExpellRatio, other.ExpellRatio);

        }

        public override bool IsEqual(OutlierTransformerConfig other)
        {
            if (other == null)
            {
                return false;
            }
            else if (other is CleanOutlierByAbsorbanceConfig cother)
            {
                return Equals(cother);
            }
            return false;
        }
    }

    public class CleanOutlierByAbsorbance : OutlierTransformer<CleanOutlierByAbsorbanceConfig, CleanOutlierByAbsorbance>
    {
        public static string OutlierType = "ABSORBANCE";
        public static string OutlierDescription = "Absorbance limit exceeded";

        public override string GetDefaultOutlierType()
        {
            return OutlierType;
        }

        public override string GetDefaultOutlierDescription()
        {
            return OutlierDescription;
        }

        private double? LowerBoundary => _Config.LowerBoundary;

        private double? UpperBoundary => _Config.UpperBoundary;

        private double ExpellRatio => _Config.ExpellRatio;

        public CleanOutlierByAbsorbance()
        {
        }

        public CleanOutlierByAbsorbance(CleanOutlierByAbsorbanceConfig config) : base(config)
        {
        }

        private double GetLowerBoundary(Matrix<double> X)
        {
            // A configured lower bound wins; otherwise the smallest value in X is used, and
            // because the test in Transform is strict, that side then flags nothing.
            if (LowerBoundary != null)
            {
                return (double)LowerBoundary;
            }
            return X.Minimum();
        }

        private double GetUpperBoundary(Matrix<double> X)
        {
            if (UpperBoundary != null)
            {
                return (double)UpperBoundary;
            }
            return X.Maximum();
        }

        private double GetExpellRatio(int numFeatures)
        {
            // -1 is the sentinel for the default ratio of one feature's share, e.g. 200 columns
            // give 0.005.
            if (ExpellRatio != -1)
                return ExpellRatio;
            else
                return 1d / numFeatures;
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var X = spectra.X;
            var numberOfFeatures = X.ColumnCount;
            var numRows = X.RowCount;
            var lb = GetLowerBoundary(X);
            var ub = GetUpperBoundary(X);
            var expellRatio = GetExpellRatio(numberOfFeatures);
            // Each entry becomes 1 when outside [lb, ub] and 0 otherwise; Zeros.Include makes the
            // map visit zero entries as well, so zeros below lb are counted even in sparse
            // storage.
            var affectedVals = X.Map((d) => Convert.ToDouble((d < lb || d > ub)), Zeros.Include);
            // Dividing row sums by the column count gives each row's fraction of out-of-range
            // values.
            var ratioOfInvalidVals = affectedVals.RowSums() / numberOfFeatures;
            // A row is kept only when its fraction is strictly below the ratio. With the default
            // ratio 1/n, one bad value already removes the row: with 100 columns, 0.01 is not <
            // 0.01.
            int[] validIndices = ratioOfInvalidVals.SelectIndices((d) => d < expellRatio).ToArray();
            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(X.GetRowMatrix(validIndices));
        }
    }


    [MessagePackObject(keyAsPropertyName: true)]
    public class CleanOutlierByFeatureRangesConfig : OutlierTransformerConfig
    {
        public Vector<double> LowerBounds { get; init; }

        public Vector<double> UpperBounds { get; init; }

        public Vector<double> FeatureIndex { get; init; }

        public override void Validate()
        {
            if (LowerBounds == null)
            {
                throw new ArgumentException("LowerBounds cannot be null.");
            }
            if (UpperBounds == null)
            {
                throw new ArgumentException("UpperBounds cannot be null.");
            }
            // Bounds are paired by position, so their lengths must agree; FeatureIndex length is
            // checked against them only in Transform.
            if (LowerBounds.Count != UpperBounds.Count)
            {
                throw new ArgumentException("LowerBounds and UpperBounds have to have the same size.");
            }
        }

        public bool Equals(CleanOutlierByFeatureRangesConfig other)
        {
            if (other == null)
            {
                return false;
            }
            // FeatureIndex may be null: two nulls match, a single null does not, and otherwise the
            // values are compared with tolerance.
            var isequal = (FeatureIndex == null || other.FeatureIndex == null) ? (FeatureIndex == null && other.FeatureIndex == null) : FeatureIndex.AllClose(other.FeatureIndex);
            return LowerBounds.AllClose(other.LowerBounds) && UpperBounds.AllClose(other.UpperBounds) && isequal;
        }

        public override bool IsEqual(OutlierTransformerConfig other)
        {
            if (other == null)
            {
                return false;
            }
            else if (other is CleanOutlierByFeatureRangesConfig cother)
            {
                return Equals(cother);
            }
            return false;
        }
    }

    public class CleanOutlierByFeatureRanges : OutlierTransformer<CleanOutlierByFeatureRangesConfig, CleanOutlierByFeatureRanges>, IMatrixTransformer
    {
        public static string OutlierType = "FEATURE_RANGE";
        public static string OutlierDescription = "Some features did not match their specified ranges";

        private Vector<double> UpperBounds => Config.UpperBounds;

        private Vector<double> LowerBounds => Config.LowerBounds;

        public override string GetDefaultOutlierType()
        {
            return OutlierType;
        }

        public override string GetDefaultOutlierDescription()
        {
            return OutlierDescription;
        }

        public CleanOutlierByFeatureRanges()
        {
        }

        public CleanOutlierByFeatureRanges(CleanOutlierByFeatureRangesConfig config) : base(config)
        {
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(Transform(spectra.X));
        }

        public Matrix<double> Transform(Matrix<double> X)
        {
            Vector<double> features;
            // Without FeatureIndex every column 0..n-1 is checked, so the bounds must then have
            // one entry per column.
            if (Config.FeatureIndex == null)
            {
                features = Vector<double>.Build.Dense(X.ColumnCount, i => i);
            }
            else
            {
                features = Vector<double>.Build.Dense(Config.FeatureIndex.Size());
                Config.FeatureIndex.CopyTo(features);
            }
            if (features.Size() != LowerBounds.Size())
            {
                throw new ArgumentException("The size of feature indices should match to the size of feature range.");
            }
            // Index values are truncated to int to pick columns; column j of selectedX is then
            // checked against LowerBounds[j] and UpperBounds[j].
            var selectedX = X.GetColumnMatrix(features.Select(d => (int)d).ToArray());
            List<int> positive = new List<int>();
            for (int i = 0; i < selectedX.RowCount; i++)
            {
                // Both bounds are exclusive: a value equal to a bound fails, e.g. with range (0,
                // 1) a value of 0 or 1 removes the row.
                var ok_lower = selectedX.Row(i).Select((x, j) => (x, j)).All(xj => xj.x > LowerBounds[xj.j]);
                var ok_upper = selectedX.Row(i).Select((x, j) => (x, j)).All(xj => xj.x < UpperBounds[xj.j]);
                if (ok_lower && ok_upper)
                {
                    positive.Add(i);
                }
            }
            // Rows of the full X are returned, not just the selected columns, and they keep their
            // original order.
            return X.GetRowMatrix(positive);
        }
    }

    [MessagePackObject(keyAsPropertyName: true)]
    public class CleanOutlierByVarianceConfig : OutlierTransformerConfig
    {
        public double Threshold { get; init; }

        /// <summary>
        /// The int Mode property casts to and from this enum, so any integer is accepted, including
        /// values no enum member names.
        /// </summary>
        CleanOutlierByVarianceMode _Mode;

        public int Mode
        {
            get => (int)_Mode;
            init => _Mode = (CleanOutlierByVarianceMode)value;
        }

        public bool GetOutlier { get; init; }

        public override void Validate()
        {
            if (Threshold <= 0)
            {
                throw new ArgumentException("CleanOutlierByVarianceConfig.Threshold  must be positive");
            }
        }

        public bool Equals(CleanOutlierByVarianceConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return Numerical.IsCloseAbsolute(Threshold, other.Threshold) && Mode == other.Mode && GetOutlier == other.GetOutlier;
        }

        public override bool IsEqual(OutlierTransformerConfig other)
        {
            if (other == null)
            {
                return false;
            }
            else if (other is CleanOutlierByVarianceConfig cother)
            {
                return Equals(cother);
            }
            return false;
        }
    }

    public class CleanOutlierByVariance : OutlierTransformer<CleanOutlierByVarianceConfig, CleanOutlierByVariance>
    {
        public static string OutlierType = "VARIANCE";
        public static string OutlierDescription = "Insufficient contrast";
        /// <summary>
        /// A single static UnitScaling instance is shared by every CleanOutlierByVariance and is
        /// used only in Scaled mode.
        /// </summary>
        protected static UnitScaling unitScaler = new UnitScaling();

        public override string GetDefaultOutlierType()
        {
            return OutlierType;
        }

        public override string GetDefaultOutlierDescription()
        {
            return OutlierDescription;
        }

        private double Thresh => _Config.Threshold;

        private CleanOutlierByVarianceMode Mode => (CleanOutlierByVarianceMode)_Config.Mode;

        private bool GetOutlier => _Config.GetOutlier;

        /// <summary>
        /// Assigned in Setup to one of the three row-wise spread measures; Transform invokes it
        /// directly.
        /// </summary>
        private Func<AlignedSpectra, Vector<double>> ApplyStdMode;


        public CleanOutlierByVariance()
        {
        }

        public CleanOutlierByVariance(CleanOutlierByVarianceConfig config) : base(config)
        {
        }

        protected override void Setup()
        {
            // RelStd uses std/mean per row, Scaled uses std after unit scaling, and any other mode
            // value uses plain std.
            if (Mode == CleanOutlierByVarianceMode.RelStd)
                ApplyStdMode = GetRelativeStdRowise;
            else if (Mode == CleanOutlierByVarianceMode.Scaled)
                ApplyStdMode = GetRelativeStdFromUnitScaler;
            else
                ApplyStdMode = GetStdRowise;
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            Matrix<double> X = spectra.X;
            var numColumns = X.ColumnCount;
            var numRows = X.RowCount;
            var absStdDevs = ApplyStdMode(spectra);
            // <= binds before ==, so a row is kept when (spread <= Thresh) equals GetOutlier. With
            // GetOutlier false and Thresh 0.1, a row with spread 0.05 is dropped and one with 0.2
            // is kept. With GetOutlier true, only the low-spread rows are returned.
            var retainedIndex = absStdDevs.SelectIndices((d) => d <= Thresh == GetOutlier).ToArray();
            // Keeps the retained rows with every column.
            var resultingMatrix = X.MatrixSub(retainedIndex.ToArray(), Enumerable.Range(0, numColumns).ToArray());
            return (AlignedSpectra)Transformed(spectra).WithUpdatedX(resultingMatrix);
        }

        protected static Vector<double> GetRelativeStdFromUnitScaler(AlignedSpectra spectra)
        {
            // Runs the spectra through the shared unit scaler, then takes each row's standard
            // deviation of the scaled values.
            var tr = unitScaler.Transform(spectra);
            return tr.X.RowWiseStdDev();
        }

        protected static Vector<double> GetRelativeStdRowise(AlignedSpectra spectra)
        {
            // Row standard deviation is divided by row mean, e.g. std 0.2 over mean 4 gives 0.05;
            // a zero row mean makes the division yield infinity or NaN.
            return spectra.X.RowWiseStdDev().PointwiseDivide(spectra.X.RowWiseMean());
        }

        protected static Vector<double> GetStdRowise(AlignedSpectra spectra)
        {
            return spectra.X.RowWiseStdDev();
        }
    }
}
