/*
 * Describes a floating-point metadata entry whose value must lie within a MetadataRange. The
 * constructor rejects a starting value outside the range. Every later check parses the text with
 * the float data type and tests it against the same range, so validation and localization agree on
 * which values are acceptable.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Exceptions.Metadata;
    using Models.Error;
    using DataTypes = Models.DisplayTemplate.DataTypes;

    public class RangeMetadata : PredefinedMetadata, IEquatable<RangeMetadata>
    {
        /// <summary>
        /// The value is formatted in the invariant culture and handed to the base before the range
        /// guard and range check below run. So a null range or an out-of-range value throws only
        /// after the base constructor has finished.
        /// </summary>
        public RangeMetadata(string key, string displayName, string unit, double? value, bool isOptional, MetadataRange range) :
            base(key, DataTypes.FloatType.Instance.GetIdentifierString(), displayName, unit, DataTypes.FloatType.Instance.ToNullableString(value, CultureInfo.InvariantCulture), isOptional)
        {
            Preconditions.ThrowIfNull(range, nameof(range));

            if (value.HasValue && !range.IsInRange(value.Value))
            {
                throw new PredefinedMetadataCreationException(ErrorIdentifier.APP7122_PredefinedMetadata_RangeMetadata_ValueOutOfRange);
            }

            IsReadOnly = false;
            Range = range;
        }

        public override bool IsReadOnly { get; }

        public MetadataRange Range { get; }

        /// <summary>
        /// Validates invariant text by reusing the localized path with the invariant culture and
        /// discarding the normalized output.
        /// </summary>
        protected override bool ValidateInvariantInternal(string invariant) => ValidateLocalizedInternal(invariant, CultureInfo.InvariantCulture, out _);

        protected override bool ValidateLocalizedInternal(string localized, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string invariant)
        {
            if (DataTypes.FloatType.Instance.TryParse(localized, cultureInfo, out double value) && Range.IsInRange(value))
            {
                // Parsing in the caller's culture and reformatting in the invariant culture
                // normalizes the text. For example, input from a culture that writes a comma as
                // the decimal separator is returned in invariant form.
                invariant = DataTypes.FloatType.Instance.ToString(value, CultureInfo.InvariantCulture);
                return true;
            }

            invariant = null;
            return false;
        }

        protected override bool TryLocalizeInternal(string invariant, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string localized)
        {
            if (DataTypes.FloatType.Instance.TryParse(invariant, CultureInfo.InvariantCulture, out double value) && Range.IsInRange(value))
            {
                localized = DataTypes.FloatType.Instance.ToString(value, cultureInfo);
                return true;
            }

            localized = null;
            return false;
        }

        public bool Equals(RangeMetadata? other) => other is not null && base.Equals(other) && Range.Equals(other.Range);

        public override bool Equals(object? obj) => Equals(obj as RangeMetadata);

        public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), Range);
    }
}
