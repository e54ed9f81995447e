/*
 * Downloads the user's raw display templates from the enduser/display endpoint, using descending
 * pagination and silent authentication. It serves both the remote and the general display-template
 * repository interfaces.
 */
#region

using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Services.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.DisplayTemplate
{
    public class RemoteDisplayTemplateRepository : IRemoteDisplayTemplateRepository, IDisplayTemplateRepository
    {
        private readonly IApiService _apiService;

        public RemoteDisplayTemplateRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public async Task<List<RawDisplayTemplate>> GetRawDisplayTemplates()
        {
            // Sorting is fixed to descending. No other query values are added.
            var apiPaginationUriBuilder = new ApiPaginationUriBuilder("enduser/display", SortOrder.Desc);

            return await _apiService.GetAll<RawDisplayTemplate>(apiPaginationUriBuilder, AuthenticationMode.Silent);
        }
    }
}
