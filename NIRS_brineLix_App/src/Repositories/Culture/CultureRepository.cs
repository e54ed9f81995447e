/*
 * Talks to the backend's enduser/culture endpoint with silent authentication. It can fetch every
 * culture the backend supports or post the culture the user picked.
 */
#region

using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Services.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.Culture
{
    public class CultureRepository : ICultureRepository
    {
        private readonly IApiService _apiService;

        public CultureRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public async Task<List<Models.Culture.Culture>> GetSupportedCultures()
        {
            // The pagination builder carries the descending sort order into the request that
            // GetAll makes.
            var apiPaginationUriBuilder = new ApiPaginationUriBuilder("enduser/culture", SortOrder.Desc);

            return await _apiService.GetAll<Models.Culture.Culture>(apiPaginationUriBuilder,
                AuthenticationMode.Silent);
        }

        public Task SetPreferredCulture(Models.Culture.Culture culture)
        {
            // A null culture is rejected before any request is built. The returned task is the
            // post itself, so callers that await it see its failures.
            Preconditions.ThrowIfNull(culture, nameof(culture));

            return _apiService.Post(culture, new ApiUriBuilder("enduser/culture"), AuthenticationMode.Silent);
        }
    }
}
