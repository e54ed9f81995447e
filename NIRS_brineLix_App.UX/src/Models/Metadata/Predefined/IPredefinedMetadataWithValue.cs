/*
 * Pairs a predefined metadata definition with its value as a string.
 */
using NIRS_brineLix_App.Models.Metadata.Predefined;

namespace NIRS_brineLix_App.UX.Models.Metadata.Predefined
{
    public interface IPredefinedMetadataWithValue
    {
        IPredefinedMetadata PredefinedMetadata { get; }

        string Value { get; }
    }
}
