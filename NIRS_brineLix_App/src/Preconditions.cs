using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NIRS_brineLix_App
{
    /// <summary>
    /// Argument and state guards. Each returns the checked value so callers can assign it.
    /// </summary>
    public static class Preconditions
    {
        public static T ThrowIfNull<T>([NotNull] T? value, string parameterName)
        {
            if (value is null)
                throw new ArgumentNullException(parameterName);
            return value;
        }

        public static string ThrowIfStringIsNullOrWhiteSpace([NotNull] string? value, string parameterName)
        {
            ThrowIfNull(value, parameterName);
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("Value must not be empty or white space.", parameterName);
            return value;
        }

        public static T[] ThrowIfArrayIsNullOrEmpty<T>([NotNull] T[]? value, string parameterName)
        {
            ThrowIfNull(value, parameterName);
            if (value.Length == 0)
                throw new ArgumentException("Array must not be empty.", parameterName);
            return value;
        }

        public static TEnumerable ThrowIfEnumerableContainsNullValues<TEnumerable>(TEnumerable value, string parameterName)
            where TEnumerable : System.Collections.IEnumerable?
        {
            if (value is not null && value.Cast<object?>().Any(item => item is null))
                throw new ArgumentException("Enumerable must not contain null values.", parameterName);
            return value;
        }

        public static TEnumerable ThrowIfEnumerableIsNullOrContainsNullValues<TEnumerable>([NotNull] TEnumerable? value, string parameterName)
            where TEnumerable : System.Collections.IEnumerable
        {
            ThrowIfNull(value, parameterName);
            return ThrowIfEnumerableContainsNullValues(value, parameterName);
        }

        public static void ThrowIfFirstIsGreaterThanSecond<T>(T first, T second, string firstName, string secondName)
            where T : IComparable<T>
        {
            if (first.CompareTo(second) > 0)
                throw new ArgumentException($"{firstName} must not be greater than {secondName}.", firstName);
        }

        public static int ThrowIfIntIsNegative(int value, string parameterName)
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(parameterName, value, "Value must not be negative.");
            return value;
        }

        public static int ThrowIfIntIsNonPositive(int value, string parameterName)
        {
            if (value <= 0)
                throw new ArgumentOutOfRangeException(parameterName, value, "Value must be positive.");
            return value;
        }

        public static int ThrowIfIntIsNotNonNegativeOrMinusOne(int value, string parameterName)
        {
            if (value < -1)
                throw new ArgumentOutOfRangeException(parameterName, value, "Value must be non-negative or -1.");
            return value;
        }

        public static TimeSpan ThrowIfTimeSpanIsNegative(TimeSpan value, string parameterName)
        {
            if (value < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(parameterName, value, "Value must not be negative.");
            return value;
        }

        public static TimeSpan ThrowIfTimeSpanIsNonPositive(TimeSpan value, string parameterName)
        {
            if (value <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(parameterName, value, "Value must be positive.");
            return value;
        }

        public static T ThrowIfNotSet<T>([NotNull] T? value, string memberName)
        {
            if (value is null)
                throw new InvalidOperationException($"{memberName} is not set.");
            return value;
        }

        public static T ThrowIfPropertyIsNull<T>([NotNull] T? value, string propertyName, string parameterName)
        {
            if (value is null)
                throw new ArgumentException($"{propertyName} must not be null.", parameterName);
            return value;
        }

        public static string ThrowIfStringPropertyIsNullOrWhiteSpace([NotNull] string? value, string propertyName, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException($"{propertyName} must not be null, empty or white space.", parameterName);
            return value!;
        }
    }
}
