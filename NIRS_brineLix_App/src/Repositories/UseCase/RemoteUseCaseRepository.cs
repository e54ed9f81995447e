/*
 * Fetches use cases from the API endpoint enduser/useCase, either all of them or only those for
 * one spectrometer, which is selected by sending its hardware identifier as the deviceId query
 * value. Both public overloads validate their arguments and then share one private request
 * builder. The user argument is checked for null but is not used in the request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    using User = NIRS_brineLix_App.Models.User.User;
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
    using Spectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;

    public class RemoteUseCaseRepository : IRemoteUseCaseRepository, IUseCaseRepository
    {
        private readonly IApiService _apiService;

        public RemoteUseCaseRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public Task<List<UseCase>> GetUseCases(User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));

            // Passing a null spectrometer makes the shared builder leave out the deviceId filter,
            // so all use cases are requested.
            return GetUseCasesPrivate(spectrometer: null);
        }

        public Task<List<UseCase>> GetUseCases(Spectrometer spectrometer, User user)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            return GetUseCasesPrivate(spectrometer);
        }

        private Task<List<UseCase>> GetUseCasesPrivate(Spectrometer? spectrometer)
        {
            // The request is built as a paginated query with ascending sort order, and GetAll
            // receives this builder.
            var builder = new ApiPaginationUriBuilder("enduser/useCase", SortOrder.Asc);
            if (spectrometer is not null)
            {
                // Only the hardware identifier is sent, so the server filters by device id alone.
                builder.SetQuery("deviceId", spectrometer.HardwareInfo.HardwareIdentifier);
            }

            // Requested with silent authentication; the last two arguments keep their defaults.
            return _apiService.GetAll<UseCase>(builder, AuthenticationMode.Silent, default, default);
        }
    }
}
