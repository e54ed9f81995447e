/*
 * Tolerance comparisons, in which the absolute-only, relative-only and extension variants all
 * delegate to IsClose, plus a sequence AllClose that reuses the vector rule, in-place row reversal
 * for 2D arrays and a shift-left-with-fill for arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using static System.Linq.Enumerable;

namespace DataScience_DotNet.Helper
{
    /// <summary>Represents numerical utilities.</summary>
    public static class Numerical
    {
        /// <summary>
        /// The test is strict: |a − b| &lt; atol + rtol·|b|, and only b scales the relative part,
        /// so swapping the arguments can change the answer. For a = 100.0005 and b = 100 the
        /// tolerance is about 0.001 and the difference is 0.0005, so the result is true.
        /// </summary>
        public static bool IsClose(this double a, double b, double atol = 1e-7, double rtol = 1e-5)
        {
            return Math.Abs(a - b) < atol + rtol * Math.Abs(b);
        }

        public static bool IsCloseAbsolute(double a, double b, double absoluteTolerance = 1e-7)
        {
            return IsClose(a, b, absoluteTolerance, 0.0);
        }

        public static bool IsCloseRelative(double a, double b, double rtol = 1e-5)
        {
            return IsClose(a, b, 0.0, rtol);
        }

        public static bool AllClose(this IEnumerable<double> self, IEnumerable<double> other, double atol = 1e-06)
        {
            var selfVector = Vector<double>.Build.DenseOfEnumerable(self);
            var otherVector = Vector<double>.Build.DenseOfEnumerable(other);

            return MathNetExtensions.AllClose(selfVector, otherVector, atol);
        }

        /// <summary>
        /// Reverses each row in place, using GetUpperBound(1) as the last column index.
        /// </summary>
        public static void Flip(this double[,] self)
        {
            for (int i = 0; i <= self.GetUpperBound(0); i++)
                for (int j = 0; j <= self.GetUpperBound(1) / 2; j++)
                {
                    var temp = self[i, j];
                    self[i, j] = self[i, self.GetUpperBound(1) - j];
                    self[i, self.GetUpperBound(1) - j] = temp;
                }
        }

        /// <summary>
        /// gets an array, create new array (filled with default values) with the length provided by value and drop the X first elements
        /// </summary>
        public static T[] SkipAndFill<T>(this T[] array, int value)
        {
            // Drops the first value elements and appends value default elements, so the length is
            // kept when value ≤ Length: [1, 2, 3, 4] with 1 gives [2, 3, 4, 0].
            T[] firstValues = new T[value];
            Array.Clear(firstValues, 0, firstValues.Length);

            var shorterArr = array.Skip(value);
            shorterArr = shorterArr.Concat(firstValues).ToArray();
            return shorterArr.ToArray();
        }
    }

    /// <summary>
    /// The extension form of <see cref="Numerical.IsCloseAbsolute"/>, for calls such as a.IsCloseAbsolute(b).
    /// </summary>
    public static class NumericalExtensions
    {
        public static bool IsCloseAbsolute(this double a, double b, double absoluteTolerance = 1e-7) => Numerical.IsCloseAbsolute(a, b, absoluteTolerance);
    }
}
