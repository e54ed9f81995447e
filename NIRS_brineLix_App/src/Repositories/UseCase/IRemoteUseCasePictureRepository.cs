/*
 * Fetches the picture for a use case asynchronously from a remote source.
 */
using NIRS_brineLix_App.Models.UseCase;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    public interface IRemoteUseCasePictureRepository
    {
        Task<UseCasePicture> GetUseCasePicture(Models.UseCase.UseCase useCase);
    }
}
