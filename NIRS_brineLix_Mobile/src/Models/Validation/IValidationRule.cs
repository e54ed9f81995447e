/*
 * One bool-returning check on a value of type T, paired with its error message.
 */
namespace NIRS_brineLix_Mobile.Models.Validation
{
    public interface IValidationRule<T>
    {
        string ErrorMessage { get; }
        bool Check(T value);
    }
}
