/*
 * ShowDialogIfInvalid takes any IValidatableObject<T> and completes asynchronously with a bool.
 */
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.Models.Validation;

namespace NIRS_brineLix_Mobile.Services.Validation
{
    public interface IValidatableObjectHandler
    {
        Task<bool> ShowDialogIfInvalid<T>(IValidatableObject<T> validatableObject);
    }
}
