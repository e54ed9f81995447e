/*
 * Defines four authentication modes, each pinned to a fixed integer value.
 */
namespace NIRS_brineLix_App.Models.Authentication
{
    public enum AuthenticationMode
    {
        /// <summary>
        /// default(AuthenticationMode) is None.
        /// </summary>
        None = 0,
        Silent = 1,
        Interactive = 2,
        /// <summary>
        /// Distinct from None, so a default value never yields NoAuth.
        /// </summary>
        NoAuth = 3,
    }
}
