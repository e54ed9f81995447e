/*
 * Unit label strings for metadata, holding a single constant, None.
 */
namespace NIRS_brineLix_App.UX.Models.Metadata
{
    public static class MetadataUnit
    {
        public const string None = "";
    }
}
