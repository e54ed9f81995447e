/*
 * Loads use case data locally from a context alone, without options or previous data.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Models.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    public interface IUseCaseDataLocalLoader
    {
        Task<UseCaseDataLocalLoadingResult> Load(UseCaseDataLoadingContext context);
    }
}
