using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App
{
    /// <summary>
    /// In the root namespace so that the metadata models and parsers find it without a using.
    /// </summary>
    public static class IDataTypeExtensions
    {
        /// <summary>
        /// The type's name as the backend writes it (the EnumMember value, e.g. "float").
        /// </summary>
        public static string GetIdentifierString<T>(this IDataType<T> @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            var name = @this.Identifier.ToString();
            return typeof(DataTypeIdentifier).GetField(name)?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? name;
        }

        public static string? ToNullableString<T>(this IDataType<T> @this, T? value, CultureInfo cultureInfo)
            where T : struct
        {
            return value.HasValue ? @this.ToString(value.Value, cultureInfo) : null;
        }

        public static string? ToNullableString<T>(this IDataType<T> @this, T? value, CultureInfo cultureInfo)
            where T : class
        {
            return value is null ? null : @this.ToString(value, cultureInfo);
        }

        /// <summary>
        /// Strings are parsed with the invariant culture; other values must already be of the type.
        /// </summary>
        public static bool TryCastOrParseWhenString<T>(this IDataType<T> @this, object value, out T result)
        {
            return value is string text
                ? @this.TryParse(text, CultureInfo.InvariantCulture, out result)
                : @this.TryCast(value, out result);
        }
    }
}
