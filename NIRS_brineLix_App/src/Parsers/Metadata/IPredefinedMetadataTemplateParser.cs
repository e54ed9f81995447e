/*
 * Converts a raw predefined metadata template into its parsed template interface.
 */
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;

namespace NIRS_brineLix_App.Parsers.Metadata
{
    public interface IPredefinedMetadataTemplateParser
    {
        IPredefinedMetadataTemplate Parse(RawPredefinedMetadataTemplate rawTemplate);
    }
}
