/*
 * Extension and static helpers over MathNet double matrices and vectors: tolerance comparison,
 * per-row and per-column reductions and maps, strict elementwise comparisons, index-based slicing,
 * concatenation, reversal, evenly spaced sequences, running sums, differences, sorting, median, a
 * clamped 1D correlation and broadcast division. Flip and SortVector rewrite their argument in
 * place. Median is built on SortVector. Linspace and RemoveElement build on Arange. The
 * vector-bound comparisons use the Zip helper at the end of the class. The row and column
 * statistics route through RowWiseApply or ColumnWiseApply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Statistics;
using static System.Linq.Enumerable;
using Tuple = System.Tuple;
namespace DataScience_DotNet.Helper
{
    public static class MathNetExtensions
    {
        /// <summary>
        /// Writes one console line per row, with every entry followed by a single space.
        /// </summary>
        public static void Print(this Matrix<double> self)
        {
            for (var i = 0; i < self.RowCount; i++)
            {
                for (var j = 0; j < self.ColumnCount; j++)
                {
                    Console.Write(self[i, j] + " ");
                }
                Console.WriteLine();
            }
        }

        public static int Size(this Matrix<double> self)
        {
            return self.RowCount * self.ColumnCount;
        }

        public static int Size(this Vector<double> self)
        {
            return self.Count;
        }

        /// <summary>
        /// Vectors of different length are never close. Otherwise the largest absolute difference
        /// must not exceed atol, and there is no relative term: [1, 2] against [1, 2.0000005]
        /// differs by 5e-7, so it is true.
        /// </summary>
        public static bool AllClose(this Vector<double> self, Vector<double> other, double atol = 1e-06)
        {
            if (self.Count != other.Count)
                return false;

            var result = self.Subtract(other).PointwiseAbs();
            return result.Maximum() <= atol;
        }

        public static bool AllClose(this Vector<double> self, IEnumerable<double> other, double atol = 1e-06)
        {
            var otherVector = Vector<double>.Build.DenseOfEnumerable(other);

            return AllClose(self, otherVector, atol);
        }

        /// <summary>
        /// Shapes must match exactly, and rows are then compared with the vector rule, stopping at
        /// the first failing row.
        /// </summary>
        public static bool AllClose(this Matrix<double> self, Matrix<double> other, double atol = 1e-06)
        {
            if (self.RowCount != other.RowCount)
                return false;
            if (self.ColumnCount != other.ColumnCount)
                return false;

            for (var r = 0; r < self.RowCount; r++)
                if (!AllClose(self.Row(r), other.Row(r), atol))
                    return false;

            return true;
        }

        /// <summary>
        /// Applies f to each column in order, so the result length equals ColumnCount.
        /// </summary>
        public static Vector<double> ColumnWiseApply(this Matrix<double> self, Func<Vector<double>, double> f)
        {
            return Vector<double>.Build.DenseOfEnumerable(self.EnumerateColumns().Select(column => f(column)));
        }

        public static Vector<double> ColumnWiseMean(this Matrix<double> self)
        {
            return self.ColumnWiseApply(column => Statistics.Mean(column));
        }

        public static Vector<double> ColumnWiseStdDev(this Matrix<double> self)
        {
            // MathNet's StandardDeviation uses the sample N−1 denominator.
            return self.ColumnWiseApply(column => Statistics.StandardDeviation(column));
        }

        public static Vector<double> RowWiseApply(this Matrix<double> self, Func<Vector<double>, double> f)
        {
            return Vector<double>.Build.DenseOfEnumerable(self.EnumerateRows().Select(row => f(row)));
        }

        public static Vector<double> RowWiseMean(this Matrix<double> self)
        {
            return self.RowWiseApply(row => Statistics.Mean(row));
        }

        public static Vector<double> RowWiseStdDev(this Matrix<double> self)
        {
            return self.RowWiseApply(row => Statistics.StandardDeviation(row));
        }

        public static Matrix<double> RowWiseMap(this Matrix<double> self, Func<Vector<double>, Vector<double>> f)
        {
            return Matrix<double>.Build.DenseOfRowVectors(self.EnumerateRows().Select(row => f(row)));
        }

        public static Matrix<double> ColumnWiseMap(this Matrix<double> self, Func<Vector<double>, Vector<double>> f)
        {
            return Matrix<double>.Build.DenseOfColumnVectors(self.EnumerateColumns().Select(column => f(column)));
        }

        /// <summary>
        /// Strict: every self[i] must be below other[i]. A shorter other gives false, extra
        /// elements in a longer other are ignored, and an empty self gives true. [1, 2] against [2,
        /// 2] is false because 2 ≥ 2.
        /// </summary>
        public static bool AllLessThan(this Vector<double> self, Vector<double> other)
        {
            for (var i = 0; i < self.Count; i++)
            {
                if (i >= other.Count)
                    return false;

                if (self.At(i) >= other.At(i))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Lazy: yields one strict comparison flag per element only as the sequence is enumerated.
        /// </summary>
        public static IEnumerable<bool> LessThan(this Vector<double> self, double bound)
        {
            foreach (var i in self)
            {
                yield return i < bound;
            }
        }

        /// <summary>
        /// Pairs through the Zip helper, so the output stops at the shorter vector; the GreaterThan
        /// overloads follow the same rules.
        /// </summary>
        public static IEnumerable<bool> LessThan(this Vector<double> self, Vector<double> bounds)
        {
            foreach (var (i, bound) in self.Zip(bounds))
            {
                yield return i < bound;
            }
        }

        public static IEnumerable<bool> GreaterThan(this Vector<double> self, double bound)
        {
            foreach (var i in self)
            {
                yield return i > bound;
            }
        }

        public static IEnumerable<bool> GreaterThan(this Vector<double> self, Vector<double> bounds)
        {
            foreach (var (i, bound) in self.Zip(bounds))
            {
                yield return i > bound;
            }
        }

        /// <summary>
        /// Takes every chosen row against every chosen column in the given order, so indices may
        /// repeat. Rows {2, 0} with columns {1} give a 2x1 matrix holding self[2,1] and then
        /// self[0,1].
        /// </summary>
        public static Matrix<double> MatrixSub(this Matrix<double> self, int[] rows, int[] columns)
        {
            var ret = Matrix<double>.Build.Dense(rows.Length, columns.Length);
            for (var i = 0; i < rows.Length; i++)
            {
                for (var j = 0; j < columns.Length; j++)
                {
                    ret[i, j] = self[rows[i], columns[j]];
                }
            }

            return ret;
        }

        /// <summary>
        /// The result has the source's row count and columns.Count() columns, filled with SetColumn
        /// from the listed source columns; GetRowMatrix mirrors this for rows.
        /// </summary>
        public static Matrix<double> GetColumnMatrix(this Matrix<double> self, IEnumerable<int> columns)
        {
            var columnMatrix = Matrix<double>.Build.Dense(self.RowCount, columns.Count());
            foreach (var (i, column) in It.Enumerate(columns))
            {
                columnMatrix.SetColumn(i, self.Column(column));
            }

            return columnMatrix;
        }

        public static Matrix<double> GetRowMatrix(this Matrix<double> self, IEnumerable<int> rows)
        {
            var rowMatrix = Matrix<double>.Build.Dense(rows.Count(), self.ColumnCount);
            foreach (var (i, row) in It.Enumerate(rows))
            {
                rowMatrix.SetRow(i, self.Row(row));
            }

            return rowMatrix;
        }

        /// <summary>
        /// Gathers self[index[i]] into position i: [10, 20, 30] with {2, 2, 0} gives [30, 30, 10].
        /// </summary>
        public static Vector<double> VectorSub(this Vector<double> self, int[] index)
        {
            var ret = Vector<double>.Build.Dense(index.Length);
            for (var i = 0; i < index.Length; i++)
                ret[i] = self[index[i]];

            return ret;
        }

        /// <summary>
        /// Appends each listed vector in turn and allocates a new vector at each step. With an
        /// empty list the same self instance comes back rather than a copy.
        /// </summary>
        public static Vector<double> VectorConcatenate(this Vector<double> self, params Vector<double>[] list)
        {
            var ret = self;

            Func<Vector<double>, Vector<double>, Vector<double>> concat = (vec1, vec2) =>
            {
                var vecConcat = Vector<double>.Build.Dense(Size(vec1) + Size(vec2));
                vec1.CopySubVectorTo(vecConcat, 0, 0, Size(vec1));
                vec2.CopySubVectorTo(vecConcat, 0, Size(vec1), Size(vec2));

                return vecConcat;
            };

            for (var i = 0; i < list.Length; i++)
                ret = concat(ret, list[i]);

            return ret;
        }

        /// <summary>
        /// Reverses each row in place by swapping column j with ColumnCount−1−j. With 4 columns the
        /// pairs 0↔3 and 1↔2 are swapped; with 3 columns 0↔2 is swapped and the middle column is
        /// swapped with itself.
        /// </summary>
        public static void Flip(this Matrix<double> self)
        {
            for (int i = 0; i <= self.RowCount - 1; i++)
                for (int j = 0; j <= (self.ColumnCount - 1) / 2; j++)
                {
                    var temp = self[i, j];
                    self[i, j] = self[i, self.ColumnCount - 1 - j];
                    self[i, self.ColumnCount - 1 - j] = temp;
                }
        }

        public static void Flip(this Vector<double> arr)
        {
            for (int i = 0, j = arr.Count - 1; i < j; i++, j--)
            {
                var temp = arr[i];
                arr[i] = arr[j];
                arr[j] = temp;
            }
        }

        /// <summary>
        /// The count is ceil((x_max − x_min)/step), and each element adds step to the one before
        /// it, so rounding error accumulates. (0, 1, 0.3) gives 0, 0.3, 0.6, 0.9.
        /// </summary>
        public static Vector<double> Arange(double x_min, double x_max, double step = 1)
        {
            var count = (int) (Math.Ceiling((x_max - x_min) / step));
            var sequence = Vector<double>.Build.Dense(count);

            sequence[0] = x_min;
            for (var i = 1; i < count; i++)
                sequence[i] = sequence[i - 1] + step;

            return sequence;
        }

        /// <summary>
        /// With endpoint the spacing is interval/(num−1), so the last point reaches x_max; without
        /// it the spacing is interval/num. (0, 1, 5) gives 0, 0.25, 0.5, 0.75, 1, and with endpoint
        /// false it gives 0, 0.2, …, 0.8.
        /// </summary>
        public static Vector<double> Linspace(double x_min, double x_max, int num, bool endpoint = true)
        {
            if (num < 1)
                throw new ArgumentException("Parameter num must be positive.");

            var den = endpoint ? num - 1 : num;
            var interval = x_max - x_min;
            var series = MathNetExtensions.Arange(0, num, 1);

            // When den is 0 (num = 1 with endpoint), index 0 times interval stays 0, so the result
            // is [x_min].
            if (den > 0)
            {
                var step = interval / den;
                series = series.Multiply(step);
            }
            else
                series = series.Multiply(interval);

            series = series.Add(x_min);

            if (endpoint & (num < 1))
                series[series.Count() - 1] = x_max;

            return series;
        }

        /// <summary>
        /// element i of Cumsum vector is the cumulative sum all the elements from 0 to i of self vector.
        /// </summary>
        public static Vector<double> Cumsum(this Vector<double> self)
        {
            // [1, 2, 3] gives [1, 3, 6], and each entry reuses the previous running total.
            var cumsum = Vector<double>.Build.Dense(self.Size());
            cumsum[0] = self[0];
            for (int i = 1; i < self.Count(); i++)
                cumsum[i] = self[i] + cumsum[i - 1];
            return cumsum;
        }

        /// <summary>
        /// Stacks both vectors as one-column matrices and reads the column back: [1, 2] and [3]
        /// give [1, 2, 3].
        /// </summary>
        public static Vector<double> Stack(Vector<double> first, Vector<double> second)
        {
            var retMat = first.ToColumnMatrix().Stack(second.ToColumnMatrix());
            return retMat.Column(0);
        }

        /// <summary>
        /// Forward differences, one element shorter than the input: [1, 4, 9] gives [3, 5].
        /// </summary>
        public static Vector<double> Diff(this Vector<double> self)
        {
            var ret = Vector<double>.Build.Dense(self.Count() - 1);
            for (int i = 1; i < self.Count(); i++)
                ret[i - 1] = self[i] - self[i - 1];
            return ret;
        }

        /// <summary>
        /// Keeps the elements whose index is not in delete, in their original order. The output
        /// length is Count minus delete's length, so the indices are expected to be distinct and in
        /// range. [5, 6, 7, 8] with {1, 3} gives [5, 7].
        /// </summary>
        public static Vector<double> RemoveElement(this Vector<double> vec, params int[] delete)
        {
            var vecDelete = Vector<double>.Build.Dense(vec.Count - delete.Count());
            int j = 0;
            foreach (int i in MathNetExtensions.Arange(0, vec.Count, 1))
            {
                if (!(delete.Contains(i)))
                {
                    vecDelete[j] = vec[i];
                    j++;
                }
            }

            return vecDelete;
        }

        /// <summary>
        /// Bubble sort in place that returns its own argument. Adjacent pairs are swapped when the
        /// left value is smaller, which gives descending order; ascending order then reverses that
        /// result with Flip.
        /// </summary>
        public static Vector<double> SortVector(Vector<double> vec, bool decrease = true)
        {
            {
                double temp;
                for (int i = 0; i < vec.Count() - 1; i++)
                    for (int j = 0; j < vec.Count() - i - 1; j++)
                        if (vec[j] < vec[j + 1])
                        {
                            temp = vec[j];
                            vec[j] = vec[j + 1];
                            vec[j + 1] = temp;
                        }
            }

            if (!(decrease))
                Flip(vec);
            return vec;
        }

        /// <summary>
        /// Orders the values ascending through SortVector, which works on the vector passed in. For
        /// an even count it averages the two middle values: [3, 1, 4, 2] gives (2 + 3)/2 = 2.5.
        /// </summary>
        public static double Median(this Vector<double> vec)
        {
            vec = SortVector(vec, false);
            var n = vec.Count;
            if (n % 2 == 0)
                return (vec[n / 2 - 1] + vec[n / 2]) / 2.0;
            else return vec[n / 2];
        }

        //1D correlation using convolution
        public static Vector<double> VectorCorrelated1D(this Vector<double> self, Vector<double> weights)
        {
            // The weights' last entry meets self[i], and indices before the start are clamped to
            // 0. For self [1, 2, 3] and weights [a, b] the result is [1a + 1b, 1a + 2b, 2a + 3b].
            var result = Vector<double>.Build.Dense(self.Size());
            for (int i = 0; i < result.Size(); i++)
            {
                double s = 0;
                for (int j = 0; j < weights.Size(); j++)
                {
                    var k = i - weights.Size() + 1 + j; //new index
                    k = k < 0 ? 0 : k;
                    s += self[k] * weights[j];
                }
                result[i] = s;
            }
            return result;
        }

        public static Vector<double> ColumnWiseMedian(this Matrix<double> self)
        {
            return self.ColumnWiseApply(column => Statistics.Median(column));
        }

        /// <summary>
        /// When v's length equals RowCount, row i is divided by v[i]; otherwise column j is divided
        /// by v[j]. A square matrix takes the row path. The work is done on a clone, so m itself is
        /// not written. [[2, 4], [9, 3]] with [2, 3] gives [[1, 2], [3, 1]].
        /// </summary>
        public static Matrix<T> PointwiseDivide<T>(this Matrix<T> m, Vector<T> v)
            where T : struct, IFormattable, IEquatable<T>
        {
            if (m.RowCount != v.Count && m.ColumnCount != v.Count)
                throw new ArgumentException("Vector length do not match Matrix");

            var ret = m.Clone();
            if (m.RowCount == v.Count)
            {
                foreach (var (index, row) in m.EnumerateRowsIndexed())
                {
                    ret.SetRow(index, row.Divide(v[index]));
                }
            }
            else
            {
                foreach (var (index, column) in m.EnumerateColumnsIndexed())
                {
                    ret.SetColumn(index, column.Divide(v[index]));
                }
            }

            return ret;
        }

        public static double Maximum(this Matrix<double> self)
        {
            return Statistics.Maximum(self.ToColumnMajorArray());
        }

        public static double Minimum(this Matrix<double> self)
        {
            return Statistics.Minimum(self.ToColumnMajorArray());
        }

        /// <summary>
        /// Pairs elements by index and stops at the shorter vector, so lengths 3 and 5 yield 3
        /// pairs.
        /// </summary>
        public static IEnumerable<(double first, double second)> Zip(this Vector<double> self, Vector<double> other)
        {
            var minCount = Math.Min(self.Count, other.Count);
            for (var i = 0; i < minCount; i++)
            {
                yield return (self[i], other[i]);
            }
        }
    }
}
