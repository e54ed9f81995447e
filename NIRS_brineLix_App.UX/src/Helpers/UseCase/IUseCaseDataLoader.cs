/*
 * Loads use case data into a result from options and a context, given the previously loaded data.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Models.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    public interface IUseCaseDataLoader
    {
        Task<UseCaseDataLoadingResult> Load(UseCaseDataLoadingOptions options, UseCaseDataLoadingContext context, UseCaseData previousData);
    }
}
