/*
 * Source labels Device and User, each equal to its own member name.
 */
namespace NIRS_brineLix_App.UX.Models.Metadata
{
    public static class MetadataSource
    {
        public const string Device = nameof(Device);

        public const string User = nameof(User);
    }
}
