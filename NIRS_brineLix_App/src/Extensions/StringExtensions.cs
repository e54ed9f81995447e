/*
 * String helpers for case-insensitive matching, integer range checks, whitespace removal and
 * splitting without empty parts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace NIRS_brineLix_App.Extensions
{
    public static class StringExtensions
    {
        public static bool ContainsIgnoreCase(this string @this, string value)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(value, nameof(value));
            // Uses an ordinal comparison that ignores culture rules; an empty value matches at
            // index 0, so it always returns true.
            return @this.IndexOf(value, StringComparison.OrdinalIgnoreCase) > -1;
        }

        public static bool EqualsOrdinalIgnoreCase(this string @this, string other)
        {
            return String.Equals(@this, other, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsIntInRange([NotNullWhen(true)] this string? @this, int min, int max)
        {
            Preconditions.ThrowIfFirstIsGreaterThanSecond(min, max, nameof(min), nameof(max));
            // TryParse fails for null, empty or non-numeric input, giving false; for example, "42"
            // with range 0 to 100 is true and "101" is false.
            return Int32.TryParse(@this, out var value) && value.IsInRange(min, max);
        }

        public static bool IsNullOrEmptyOrIntInRange(this string? @this, int min, int max)
        {
            Preconditions.ThrowIfFirstIsGreaterThanSecond(min, max, nameof(min), nameof(max));
            // Null or empty input counts as valid, while "abc" still fails.
            return String.IsNullOrEmpty(@this) || @this.IsIntInRange(min, max);
        }

        public static string RemoveWhitespace(this string @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            // The pattern \s+ covers spaces, tabs and line breaks, so "a b\tc" becomes "abc".
            return Regex.Replace(@this, @"\s+", "");
        }

        public static string[] SplitRemoveEmpty(this string @this, params char[] separator)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            // Splitting "a,,b," on ',' gives ["a", "b"]; if no separators are passed, Split splits
            // on whitespace.
            return @this.Split(separator, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
