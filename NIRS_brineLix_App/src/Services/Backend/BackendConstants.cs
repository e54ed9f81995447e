/*
 * Holds relative resource paths for the terms-of-sale and privacy-notice documents, already
 * URL-encoded with %20 in place of spaces.
 */
namespace NIRS_brineLix_App.Services.Backend {

    public static class BackendConstants {
        public const string GeneralTermsResource = "TermsAndConditions/Brinelix%20TC%20of%20Sale%20-%20Spectroscopy%20Solutions.htm";
        public const string PrivacyNotesResource = "TermsAndConditions/brineLix%20NIR%20spectroscopy%20solution%20Privacy%20Notice.htm";
    }

}
