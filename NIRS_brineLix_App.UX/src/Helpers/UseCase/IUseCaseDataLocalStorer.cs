/*
 * Stores a use case data loading result synchronously.
 */
using NIRS_brineLix_App.UX.Models.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    public interface IUseCaseDataLocalStorer
    {
        void Store(UseCaseDataLoadingResult result);
    }
}
