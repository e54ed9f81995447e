/*
 * A predefined metadata value with its validity, which can be converted to a plain MetadataItem.
 */
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Metadata.Predefined;

namespace NIRS_brineLix_App.UX.Models.Metadata.Predefined
{
    public interface IPredefinedMetadataItem : IPredefinedMetadataWithValue
    {
        MetadataValidity Validity { get; }

        MetadataItem ToMetadataItem();
    }
}
