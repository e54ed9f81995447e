/*
 * Extension helpers that pair items with their positions and lazily cut a flat row-major list into
 * dense MathNet vectors of a fixed width, one fresh array per row.
 */
using MathNet.Numerics.LinearAlgebra;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System;


namespace DataScience_DotNet.Helper {
	public static class It {
		public static IEnumerable<(int Index, T Value)> Enumerate<T>(this IEnumerable<T> self) {
			return self.Select((value, i) => (Index: i, Value: value));
		}

		/// <summary>
		/// columnLength must be positive and must divide the list length, or the final row indexes
		/// past the list's end and throws.
		/// </summary>
		public static IEnumerable<Vector<T>> IterateRowsOfList<T>(List<T> listMatrix, int columnLength) where T: struct, IFormattable, IEquatable<T> {
			for (var i=0; i<listMatrix.Count(); i+=columnLength) {
				var ss = new T[columnLength];
				var j = 0;
				for (int k=i; k<i+columnLength; k++) {
					ss[j] = listMatrix[k];
					j++;
				}
				yield return Vector<T>.Build.DenseOfArray(ss);
			}
		}

		public static IEnumerable<(int Index, Vector<T> Value)> IterateRowsOfListIndexed<T>(List<T> listMatrix, int columnLength) where T: struct, IFormattable, IEquatable<T> {
			for (var i=0; i<listMatrix.Count(); i+=columnLength) {
				var ss = new T[columnLength];
				var j = 0;
				for (int k=i; k<i+columnLength; k++) {
					ss[j] = listMatrix[k];
					j++;
				}
				// Row index is offset divided by width: six items with width 3 give rows 0 and 1.
				yield return (i / columnLength, Vector<T>.Build.DenseOfArray(ss));
			}
		}

	}//~class
}//~namespace
