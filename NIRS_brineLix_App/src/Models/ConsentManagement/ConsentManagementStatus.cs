/*
 * Lowercase status string constants; AlwaysActive's value contains a space: "always active".
 */
namespace NIRS_brineLix_App.Models.ConsentManagement
{
    public static class ConsentManagementStatus
    {
        public const string Active = "active";

        public const string AlwaysActive = "always active";

        public const string Inactive = "inactive";
    }
}
