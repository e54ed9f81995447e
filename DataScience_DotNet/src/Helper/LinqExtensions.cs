/*
 * Boolean and equality helpers over sequences and dictionaries: All and And reduce or combine flag
 * sequences, the IsEqual overloads build on them for flat and nested comparison, and Zip
 * transposes a group of lists step by step.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;



namespace DataScience_DotNet.Helper {

	public static class LinqExtensions {

		/// <summary>
		/// An empty sequence gives true.
		/// </summary>
		public static bool All(this IEnumerable<bool> self) {
			return self.All(elem => elem);
		}

		/// <summary>
		/// Like Zip, the result ends with the shorter input.
		/// </summary>
		public static IEnumerable<bool> And(this IEnumerable<bool> self, IEnumerable<bool> other) {
			return self.Zip(other, (x, y) => x && y);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<Pending>")]
		public static bool IsEqual<E>(this IEnumerable<E> self, IEnumerable<E> other) where E: IEquatable<E> {
			// Zip stops at the shorter sequence, so the lengths are compared first.
			return self.Count() == other.Count() && self.Zip(other, (ll, rl) => ll.Equals(rl)).All();
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<Pending>")]
		public static bool IsEqual<E>(this IEnumerable<IEnumerable<E>> self, IEnumerable<IEnumerable<E>> other) where E: IEquatable<E> {
			// Each inner pair goes through the flat overload, so inner lengths must match too.
			return self.Count() == other.Count() && self.Zip(other, (ll, rl) => ll.IsEqual<E>(rl)).All();
		}

		/// <summary>
		/// self must be non-empty, since Min throws on an empty sequence. One array is reused for
		/// every step, so handler must read it before the next item is requested; lists [1,2,3] and
		/// [4,5] give handler [1,4] then [2,5].
		/// </summary>
		public static IEnumerable<R> Zip<E, R>(this IEnumerable<List<E>> self, Func<IEnumerable<E>, R> handler) {
			var minCount = self.Select(l => l.Count()).Min();
			var span = new E[self.Count()];
			for (var i=0; i<minCount; i++) {
				foreach (var (index, list) in self.Enumerate()) {
					span[index] = list[i];
				}
				yield return handler(span);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<Pending>")]
		public static IEnumerable<int> SelectIndices<T>(this IEnumerable<T> items, Predicate<T> predicate) {
			var index = 0;
			foreach (var item in items) {
				if (predicate(item)) {
					yield return index;
				}
				index++;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<Pending>")]
		public static bool Matches<K, V>(this Dictionary<K, V> self, Dictionary<K, V> other) where V: IEquatable<V> {
			// Key sets are compared regardless of enumeration order.
			if (self.Count != other.Count || !self.Keys.All(other.ContainsKey)) {
				return false;
			}
			// Reached only when both key sets match, so other[key] cannot miss.
			foreach (var key in self.Keys) {
				if (!self[key].Equals(other[key])) {
					return false;
				}
			}
			return true;
		}
		

	}//~LinqExtensions

}//~namespace
