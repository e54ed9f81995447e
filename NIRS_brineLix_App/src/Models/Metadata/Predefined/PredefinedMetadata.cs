/*
 * Base for predefined metadata entries: it holds the shared key, type, display name, unit, value
 * and optional flag, and fixes how missing input is treated. The public ValidateInvariant,
 * ValidateLocalized and TryLocalize methods handle null input themselves. Only non-null text
 * reaches the abstract hooks that each subclass implements.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    public abstract class PredefinedMetadata : IPredefinedMetadata, IEquatable<PredefinedMetadata>
    {
        public abstract bool IsReadOnly { get; }

        protected abstract bool ValidateInvariantInternal(string invariant);

        protected abstract bool ValidateLocalizedInternal(string localized, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string invariant);

        protected abstract bool TryLocalizeInternal(string invariant, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string localized);

        protected PredefinedMetadata(string key, string type, string displayName, string unit, string value, bool isOptional)
        {
            Preconditions.ThrowIfNull(key, nameof(key));
            Preconditions.ThrowIfNull(type, nameof(type));

            Key = key;
            Type = type;
            DisplayName = displayName;
            Unit = unit;
            Value = value;
            IsOptional = isOptional;
        }

        public string Key { get; }

        public string Type { get; }

        public string DisplayName { get; }

        public string Unit { get; }

        public string Value { get; }

        public bool IsOptional { get; }

        /// <summary>
        /// Null input never reaches the subclass. It counts as Valid for an optional entry and as
        /// Missing otherwise. Non-null text is Valid or Invalid depending on
        /// ValidateInvariantInternal.
        /// </summary>
        public MetadataValidity ValidateInvariant(string invariant)
        {
            if (invariant is not null)
            {
                return ValidateInvariantInternal(invariant) ? MetadataValidity.Valid : MetadataValidity.Invalid;
            }

            return IsOptional ? MetadataValidity.Valid : MetadataValidity.Missing;
        }

        public MetadataValidity ValidateLocalized(string localized, CultureInfo cultureInfo, out string? invariant)
        {
            Preconditions.ThrowIfNull(cultureInfo, nameof(cultureInfo));

            if (localized is not null)
            {
                return !ValidateLocalizedInternal(localized, cultureInfo, out invariant) ? MetadataValidity.Invalid : MetadataValidity.Valid;
            }

            // The out parameter must be set on this path too, and a null localized value has no
            // invariant form.
            invariant = null;

            return IsOptional ? MetadataValidity.Valid : MetadataValidity.Missing;
        }

        public bool TryLocalize(string? invariant, CultureInfo cultureInfo, out string? localized)
        {
            Preconditions.ThrowIfNull(cultureInfo, nameof(cultureInfo));

            // A null invariant value always localizes successfully to null, whatever the subclass
            // does.
            if (invariant is null)
            {
                localized = null;
                return true;
            }

            return TryLocalizeInternal(invariant, cultureInfo, out localized);
        }

        /// <summary>
        /// Compares every stored field plus the IsReadOnly override. Value uses the static
        /// object.Equals, so two null values compare equal.
        /// </summary>
        public bool Equals(PredefinedMetadata? other) =>
            other is not null
            && (
                ReferenceEquals(this, other)
                || (
                    Key == other.Key
                    && Type == other.Type
                    && DisplayName == other.DisplayName
                    && Unit == other.Unit
                    && Equals(Value, other.Value)
                    && IsOptional == other.IsOptional
                    && IsReadOnly == other.IsReadOnly
                )
            );

        public override bool Equals(object? obj) => Equals(obj as PredefinedMetadata);

        /// <summary>
        /// Hashes the same fields that Equals compares, so equal entries produce equal hash codes.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Key, Type, DisplayName, Unit, Value, IsOptional, IsReadOnly);
    }
}
