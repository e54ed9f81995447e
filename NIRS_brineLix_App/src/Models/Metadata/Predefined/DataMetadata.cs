/*
 * Converts metadata values between culture-specific text and a culture-invariant form by handing
 * parsing and formatting to an IDataType<T>. Localized validation parses with the given culture
 * and, on success, reformats with the invariant culture to give the canonical string. Invariant
 * validation reuses that path with the invariant culture and discards the output. Localizing goes
 * straight to the data type.
 */
using System;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    internal static class DataMetadata
    {
        #region Static

        public static Boolean ValidateInvariant<T>(IDataType<T> dataType, String invariant)
        {
            Preconditions.ThrowIfNull(dataType, nameof(dataType));
            Preconditions.ThrowIfNull(invariant, nameof(invariant));
            // Parsing with the invariant culture means the text must already be in invariant form;
            // the normalized output is not needed, only the success flag.
            return ValidateLocalized(dataType, invariant, CultureInfo.InvariantCulture, out _);
        }

        public static Boolean ValidateLocalized<T>(IDataType<T> dataType, String localized, CultureInfo cultureInfo, [MaybeNullWhen(false)] out String invariant)
        {
            Preconditions.ThrowIfNull(dataType, nameof(dataType));
            Preconditions.ThrowIfNull(localized, nameof(localized));
            Preconditions.ThrowIfNull(cultureInfo, nameof(cultureInfo));

            if (dataType.TryParse(localized, cultureInfo, out T? value))
            {
                // Parsing and then formatting normalizes the text, so inputs written differently
                // but parsing to the same value give the same invariant string.
                invariant = dataType.ToString(value, CultureInfo.InvariantCulture);
                return true;
            }
            invariant = null;
            return false;
        }

        public static Boolean TryLocalize<T>(IDataType<T> dataType, String invariant, CultureInfo cultureInfo, [MaybeNullWhen(false)] out String localized)
        {
            Preconditions.ThrowIfNull(dataType, nameof(dataType));
            Preconditions.ThrowIfNull(invariant, nameof(invariant));
            Preconditions.ThrowIfNull(cultureInfo, nameof(cultureInfo));

            // No parse-then-format round trip happens here; the whole conversion, and its success,
            // is decided by the data type's own TryLocalize.
            return dataType.TryLocalize(invariant, cultureInfo, out localized);
        }

        #endregion
    }
}
