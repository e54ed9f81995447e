/*
 * Sample identifiers may hold only ASCII letters, digits, whitespace, German umlauts, ß and the
 * characters - _ . @; because the pattern ends in `*`, an empty identifier also matches.
 */
namespace NIRS_brineLix_App.UX.Constants
{
    public static class Validation
    {
        public const string SampleIdentifierPattern = @"^[-a-zA-Z0-9_\sÄÖÜäöüß.@]*$";
    }
}
