/*
 * Two string constants, each holding its own name as its value.
 */
namespace NIRS_brineLix_App.UX.Models.Metadata
{
    public class MetadataType
    {
        public const string String = "String";
        public const string Double = "Double";
    }
}
