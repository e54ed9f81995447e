/*
 * Describes one predefined metadata field and converts its value between invariant and
 * culture-specific text. Validation reports Missing, Invalid or Valid, and localized validation
 * also returns the invariant form.
 */
using System;
using System.Globalization;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public interface IPredefinedMetadata
    {
        string Key { get; }

        string Type { get; }

        string DisplayName { get; }

        string Unit { get; }

        string Value { get; }

        bool IsOptional { get; }

        bool IsReadOnly { get; }

        MetadataValidity ValidateInvariant(string invariant);

        MetadataValidity ValidateLocalized(string localized, CultureInfo cultureInfo, out string invariant);

        bool TryLocalize(string invariant, CultureInfo cultureInfo, out string localized);
    }
}
