/*
 * Metadata name strings, each equal to its member name through nameof, so renaming a member also
 * changes the stored string.
 */
namespace NIRS_brineLix_App.UX.Models.Metadata
{
    public static class MetadataName
    {
        public const string Comment = nameof(Comment);

        public const string Compass = nameof(Compass);

        public const string IdentifierCode = nameof(IdentifierCode);

        public const string Latitude = nameof(Latitude);

        public const string Location = nameof(Location);

        public const string Longitude = nameof(Longitude);

        public const string Orientation = nameof(Orientation);
    }
}
