/*
 * Pairs a predefined metadata definition with a value and the validity computed from that value,
 * and turns a valid pair into a plain MetadataItem. The private constructor means every instance
 * comes from Create, so Validity always reflects Value.
 */
using NIRS_brineLix_App.Exceptions.Metadata;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.UX.ViewModels.Metadata.Predefined;

namespace NIRS_brineLix_App.UX.Models.Metadata.Predefined
{
    public class PredefinedMetadataItem : IPredefinedMetadataItem
    {
        public static PredefinedMetadataItem Create(IPredefinedMetadata predefinedMetadata, string value)
        {
            Preconditions.ThrowIfNull(predefinedMetadata, nameof(predefinedMetadata));

            // The validity is computed once here and stored, so it is not recomputed when
            // ToMetadataItem runs.
            MetadataValidity validity = predefinedMetadata.ValidateInvariant(value);
            return new PredefinedMetadataItem(predefinedMetadata, value, validity);
        }

        private PredefinedMetadataItem(IPredefinedMetadata predefinedMetadata,
            string value,
            MetadataValidity validity)
        {
            Preconditions.ThrowIfNull(predefinedMetadata, nameof(predefinedMetadata));

            PredefinedMetadata = predefinedMetadata;
            Value = value;
            Validity = validity;
        }

        public IPredefinedMetadata PredefinedMetadata { get; }
        public string Value { get; }
        public MetadataValidity Validity { get; }

        public MetadataItem ToMetadataItem()
        {
            // Validity is tested before the null check, so a null value that failed validation
            // throws. A null value that passed returns null, which PredefinedMetadataItems drops.
            // Otherwise the result is tagged "User" and takes key, type and unit from the
            // definition.
            if (!Validity.IsValid()) throw new PredefinedMetadataNotValidException(Validity);

            if (Value is null) return null;

            return new MetadataItem("User", PredefinedMetadata.Key, PredefinedMetadata.Type, Value,
                PredefinedMetadata.Unit);
        }
    }
}
