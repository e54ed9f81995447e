/*
 * Maps a string to an enum member by the text in that member's EnumMember attribute, compared
 * ordinally and ignoring case, by reflecting over the enum's public static fields; the Try form
 * wraps the nullable form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Parsers.EnumMember
{
    public class EnumMemberParser : IEnumMemberParser
    {
        public TEnum? ParseOrdinalIgnoreCaseOrNull<TEnum>(string? value) where TEnum : struct
        {
            if (value == null)
            {
                return null;
            }

            // Only fields that carry an EnumMember attribute can match, because a missing
            // attribute yields a null value that never equals the non-null input; if two
            // attributes hold equal text, the first declared field wins.
            var field = typeof(TEnum).GetFields(BindingFlags.Static | BindingFlags.Public)
                .Where(fieldInfo => fieldInfo.FieldType == typeof(TEnum))
                .FirstOrDefault(fieldInfo => IsMatch(fieldInfo, value));

            return (TEnum?) field?.GetValue(null);
        }

        private bool IsMatch(FieldInfo fieldInfo, string value)
        {
            var attribute = GetEnumMemberAttribute(fieldInfo);

            return string.Equals(attribute?.Value, value, StringComparison.OrdinalIgnoreCase);
        }

        private EnumMemberAttribute? GetEnumMemberAttribute(FieldInfo fieldInfo)
        {
            return fieldInfo.GetCustomAttribute(typeof(EnumMemberAttribute)) as EnumMemberAttribute;
        }

        public bool TryParseOrdinalIgnoreCase<TEnum>([NotNullWhen(true)] string? value, out TEnum result)
            where TEnum : struct
        {
            var parsed = ParseOrdinalIgnoreCaseOrNull<TEnum>(value);

            // When nothing matches, result becomes default(TEnum), the zero-valued member.
            result = parsed.GetValueOrDefault();

            return parsed.HasValue;
        }
    }
}
