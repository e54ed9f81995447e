/*
 * Wraps a non-negative whole number of hours in a value type that converts to TimeSpan, prints a
 * localized singular or plural label, and compares by its number alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_App.Models.Time
{
    public struct Hours : IEquatable<Hours>
    {
        /// <summary>
        /// Throws on a null array; each element goes through the constructor, so a single negative
        /// value throws and no list is returned.
        /// </summary>
        public static List<Hours> CreateFromValues(params int[] values)
        {
            Preconditions.ThrowIfNull(values, nameof(values));
            return values.Select(value => new Hours(value)).ToList();
        }

        public Hours(int value)
        {
            Preconditions.ThrowIfIntIsNegative(value, nameof(value));
            Value = value;
        }

        public int Value { get; }

        public TimeSpan ToTimeSpan()
        {
            return TimeSpan.FromHours(Value);
        }

        public override string ToString()
        {
            // Only exactly 1 takes the singular resource; 0 and 2 both use the plural, e.g. a
            // Value of 0 is formatted with Common_xHours.
            return Value != 1 ? string.Format(AppResources.Common_xHours, Value) : string.Format(AppResources.Common_xHour, Value);
        }

        public bool Equals(Hours other)
        {
            return other.Value == Value;
        }

        public override bool Equals(object? obj)
        {
            return obj is Hours other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(Hours left, Hours right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Hours left, Hours right)
        {
            return !left.Equals(right);
        }
    }
}
