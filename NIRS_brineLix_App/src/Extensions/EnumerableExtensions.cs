/*
 * Sequence helpers that check their arguments immediately and then either run an action on each
 * item or filter out null and blank entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_App.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> @this, Action<T> action)
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));
            _ = Preconditions.ThrowIfNull(action, nameof(action));

            // Runs at once over the whole sequence, unlike the filters below.
            foreach (T item in @this)
            {
                action(item);
            }
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> @this)
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));

            // The null check above fires at call time, but the filtering waits until the result is
            // enumerated.
            return @this.Where(x => x is not null);
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> @this)
            where T : struct
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));

            // Unwraps each present value, so the result holds plain T with no nulls.
            return @this.Where(x => x.HasValue).Select(x => x.Value);
        }

        public static IEnumerable<string> WhereStringIsNotNullOrWhitespace(this IEnumerable<string> @this)
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));

            // Drops empty and all-whitespace strings as well as null ones.
            return @this.Where(s => !string.IsNullOrWhiteSpace(s));
        }
    }
}
