/*
 * Shared validation constants: the allowed-character pattern for identities and the resource
 * identifiers of its error messages.
 */
namespace NIRS_brineLix_Framework.Validation
{
    public static class ValidStringArgs
    {
        /// <summary>
        /// Allows letters, digits, hyphen, underscore, whitespace, German umlauts and ß, dot and @;
        /// the * quantifier also accepts an empty string.
        /// </summary>
        public const string GeneralIdentity = @"^[-a-zA-Z0-9_\sÄÖÜäöüß.@]*$";
        public const string GeneralIdentityErrorResourceIdentifier = @"FRA9000_ModelValidationGeneralIdentityRegExViolation";
        public const string RequiredErrorResourceIdentifier = @"FRA9001_ModelValidationRequired";
    }
}
