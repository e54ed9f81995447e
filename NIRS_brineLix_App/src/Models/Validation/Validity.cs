/*
 * Validation outcomes with explicit values; NotValidated is zero and therefore the default.
 */
namespace NIRS_brineLix_App.Models.Validation
{
    public enum Validity
    {
        NotValidated = 0,
        NotValidatable = 1,
        Valid = 2,
        Invalid = 3,
    }
}
