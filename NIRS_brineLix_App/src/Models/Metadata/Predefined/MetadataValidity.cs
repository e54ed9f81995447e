namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public enum MetadataValidity
    {
        /// <summary>
        /// Missing is kept apart from Invalid, so optional fields can accept an empty value.
        /// </summary>
        Missing,
        Invalid,
        Valid,
        // The names NIRS_brineLix_Mobile's metadata input uses.
        MissingRequiredMetadata = Missing,
        FormatIsWrong = Invalid
    }
}
