/*
 * Local use case store with two scopes: a general list, and a list per spectrometer and user.
 * Reads and stores come in both forms, and one call clears all.
 */
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;

using System.Collections.Generic;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    public interface ILocalUseCaseRepository
    {
        List<Models.UseCase.UseCase> ReadUseCases();

        List<Models.UseCase.UseCase> ReadUseCases(Models.Spectrometer.Spectrometer spectrometer, Models.User.User user);

        void StoreUseCases(List<Models.UseCase.UseCase> useCases);

        void StoreUseCases(List<Models.UseCase.UseCase> useCases, Models.Spectrometer.Spectrometer spectrometer, Models.User.User user);

        void RemoveAllUseCases();
    }
}
