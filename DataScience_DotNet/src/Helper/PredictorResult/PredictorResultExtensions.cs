/*
 * Compares column col of Predictions against expected values. The list overload first builds a
 * vector, and both overloads then require equal length and every difference within atol.
 */
using System.Collections.Generic;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Helper.PredictorResult
{
    public static class PredictorResultExtensions
    {
        public static bool AllClose(
            this IPredictorResult self, List<double> expected, int col = 0, double atol = 1e-06)
        {
            var expectedVector = MathNet.Numerics.LinearAlgebra.Vector<double>.Build.DenseOfEnumerable(expected);

            return MathNetExtensions.AllClose(self.Predictions.Column(col), expectedVector, atol);
        }
        public static bool AllClose(this IPredictorResult self, MathNet.Numerics.LinearAlgebra.Vector<double> expected, int col = 0, double atol = 1e-06)
        {
            return MathNetExtensions.AllClose(self.Predictions.Column(col), expected, atol);
        }
    }
}
