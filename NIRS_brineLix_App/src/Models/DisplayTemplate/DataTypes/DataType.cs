using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.DataTypes
{
    /// <summary>
    /// Shared behaviour of the data types: localizing goes through parse (invariant) and format
    /// (target culture); comparing uses the default order of T.
    /// </summary>
    public abstract class DataType<T> : IDataType<T>
    {
        public abstract DataTypeIdentifier Identifier { get; }

        public abstract bool TryParse([NotNullWhen(true)] string value, CultureInfo cultureInfo, [MaybeNullWhen(false)] out T result);

        public abstract string ToString(T value, CultureInfo cultureInfo);

        public virtual bool TryCast([NotNullWhen(true)] object value, [MaybeNullWhen(false)] out T result)
        {
            if (value is T typedValue)
            {
                result = typedValue;
                return true;
            }
            result = default;
            return false;
        }

        public bool TryLocalize(string invariant, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string localized)
        {
            if (TryParse(invariant, CultureInfo.InvariantCulture, out T value))
            {
                localized = ToString(value, cultureInfo);
                return true;
            }
            localized = null;
            return false;
        }

        public virtual int Compare(T x, T y) => Comparer<T>.Default.Compare(x, y);

        public bool Equals(IDataType<T>? other) => other is not null && other.Identifier == Identifier;

        public override bool Equals(object? obj) => Equals(obj as IDataType<T>);

        public override int GetHashCode() => Identifier.GetHashCode();
    }

    public sealed class BoolType : DataType<bool>
    {
        public static readonly BoolType Instance = new BoolType();

        private BoolType() { }

        public override DataTypeIdentifier Identifier => DataTypeIdentifier.Bool;

        public override bool TryParse([NotNullWhen(true)] string value, CultureInfo cultureInfo, [MaybeNullWhen(false)] out bool result) => bool.TryParse(value, out result);

        public override string ToString(bool value, CultureInfo cultureInfo) => value ? "true" : "false";
    }

    public sealed class FloatType : DataType<double>
    {
        public static readonly FloatType Instance = new FloatType();

        private FloatType() { }

        public override DataTypeIdentifier Identifier => DataTypeIdentifier.Float;

        public override bool TryParse([NotNullWhen(true)] string value, CultureInfo cultureInfo, [MaybeNullWhen(false)] out double result) =>
            double.TryParse(value, NumberStyles.Float, cultureInfo, out result);

        public override string ToString(double value, CultureInfo cultureInfo) => value.ToString(cultureInfo);

        public override bool TryCast([NotNullWhen(true)] object value, [MaybeNullWhen(false)] out double result)
        {
            switch (value)
            {
                case double or float or decimal or long or int or short or byte:
                    result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    return true;
                default:
                    result = default;
                    return false;
            }
        }
    }

    public sealed class IntType : DataType<int>
    {
        public static readonly IntType Instance = new IntType();

        private IntType() { }

        public override DataTypeIdentifier Identifier => DataTypeIdentifier.Int;

        public override bool TryParse([NotNullWhen(true)] string value, CultureInfo cultureInfo, [MaybeNullWhen(false)] out int result) =>
            int.TryParse(value, NumberStyles.Integer, cultureInfo, out result);

        public override string ToString(int value, CultureInfo cultureInfo) => value.ToString(cultureInfo);

        public override bool TryCast([NotNullWhen(true)] object value, [MaybeNullWhen(false)] out int result)
        {
            switch (value)
            {
                case int intValue:
                    result = intValue;
                    return true;
                case long or short or byte when Convert.ToInt64(value) is >= int.MinValue and <= int.MaxValue:
                    result = Convert.ToInt32(value);
                    return true;
                default:
                    result = default;
                    return false;
            }
        }
    }

    public sealed class StringType : DataType<string>
    {
        public static readonly StringType Instance = new StringType();

        private StringType() { }

        public override DataTypeIdentifier Identifier => DataTypeIdentifier.String;

        public override bool TryParse([NotNullWhen(true)] string value, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string result)
        {
            result = value;
            return value != null;
        }

        public override string ToString(string value, CultureInfo cultureInfo) => value;

        public override int Compare(string x, string y) => string.CompareOrdinal(x, y);
    }
}
