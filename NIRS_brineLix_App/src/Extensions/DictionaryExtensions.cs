/*
 * Builds comma-separated values under string keys and reads entries with a default fallback; every
 * helper rejects a null dictionary first.
 */
using System.Collections.Generic;

namespace NIRS_brineLix_App.Extensions
{
    public static class DictionaryExtensions
    {
        public static void AddOrAppend(this Dictionary<string, string> @this, string key, string value)
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));
            _ = Preconditions.ThrowIfNull(key, nameof(key));
            _ = Preconditions.ThrowIfNull(value, nameof(value));

            if (@this.ContainsKey(key))
            {
                // An existing key keeps its old text, so "x" followed by value "y" becomes "x, y".
                @this[key] = @this[key] + ", " + value;
                return;
            }

            @this.Add(key, value);
        }

        public static void AddOrAppend(this Dictionary<string, string> @this, string key, IEnumerable<string> values)
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));
            _ = Preconditions.ThrowIfNull(key, nameof(key));
            _ = Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(values, nameof(values));

            // The values are joined first and then take the single-value path, so an empty
            // sequence appends an empty string and turns "x" into "x, ".
            AddOrAppend(@this, key, string.Join(", ", values));
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> @this, TKey key)
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));

            // A null key returns default rather than reaching TryGetValue, which would throw on
            // it.
            if (key is not null && @this.TryGetValue(key, out TValue value))
            {
                return value;
            }

            return default;
        }
    }
}
