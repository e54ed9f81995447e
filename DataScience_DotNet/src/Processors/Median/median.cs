/*
 * Reduces a set of rows to one row holding the median of each column, using MathNet's
 * Statistics.Median.
 */
using DataScience_DotNet.Models;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Median {
	public class Median : Transformer<NoConfig, Median>
	{
		public Median() : base()
		{
			_Config = new NoConfig();
		}
		public Median(NoConfig config) : base(config)
		{
		}

		public override AlignedSpectra Transform(AlignedSpectra spectra)
		{
			// One output row with one entry per input column, filled column by column below.
			var _X = Matrix<double>.Build.Dense(1, spectra.X.ColumnCount);

			for (int i = 0; i < spectra.X.ColumnCount; i++)
			{
				var column = spectra.X.Column(i);
				_X.At(0, i, MathNet.Numerics.Statistics.Statistics.Median(column));
			}

			return Transformed(spectra).WithUpdatedX(_X);
		}
	}
}
