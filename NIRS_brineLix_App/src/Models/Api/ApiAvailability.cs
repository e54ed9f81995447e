/*
 * Three API availability states; Available is zero and therefore the default value.
 */
namespace NIRS_brineLix_App.Models.Api
{
    public enum ApiAvailability
    {
        Available,
        Unavailable,
        Isolated
    }
}
