/*
 * Fetches campaigns from the enduser/campaign endpoint with descending pagination and silent
 * authentication, filtered by whether they are closed.
 */
#region

using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Services.Api;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.Metadata
{
    public class RemoteCampaignRepository : IRemoteCampaignRepository, ICampaignRepository
    {
        private readonly IApiService _apiService;

        public RemoteCampaignRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public async Task<System.Collections.Generic.List<Campaign>> GetCampaigns(bool isClosed)
        {
            // The flag is sent as the isClosedEquals query value. For example, false adds
            // isClosedEquals with the value false to the request.
            var apiPaginationUriBuilder =
                new ApiPaginationUriBuilder("enduser/campaign", SortOrder.Desc).SetQuery("isClosedEquals", isClosed);

            return await _apiService.GetAll<Campaign>(apiPaginationUriBuilder, AuthenticationMode.Silent);
        }
    }
}
