/*
 * Fetches use cases asynchronously for a user, or for a spectrometer and user.
 */
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    public interface IUseCaseRepository
    {
        Task<List<Models.UseCase.UseCase>> GetUseCases(Models.User.User user);

        Task<List<Models.UseCase.UseCase>> GetUseCases(Models.Spectrometer.Spectrometer spectrometer, Models.User.User user);
    }
}
