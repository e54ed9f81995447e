/*
 * Fetches campaigns from the repository, drops every campaign flagged as the default one, and
 * hands the rest back as a read-only collection. Any failure while loading or filtering is logged
 * and shown to the user through the exception helper. In that case a shared empty collection is
 * returned instead of the exception, so callers get a collection whether or not loading worked.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.UX.Helpers.Exception;

namespace NIRS_brineLix_App.UX.Helpers.Metadata
{
    public class CampaignManager : ICampaignManager
    {
        /// <summary>
        /// Shared empty result for the failure path; because it is read-only, the same instance can
        /// be handed to every caller.
        /// </summary>
        private static readonly ReadOnlyCollection<Campaign> s_emptyCampaignCollection =
            new ReadOnlyCollection<Campaign>(new Campaign[0]);

        private readonly ICampaignRepository _campaignRepository;
        private readonly IExceptionHelper _exceptionHelper;

        public CampaignManager(ICampaignRepository campaignRepository, IExceptionHelper exceptionHelper)
        {
            Preconditions.ThrowIfNull(campaignRepository, nameof(campaignRepository));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));

            _campaignRepository = campaignRepository;
            _exceptionHelper = exceptionHelper;
        }

        public async Task<ReadOnlyCollection<Campaign>> GetOpenCampaignsFilteringDefaultCampaign()
        {
            try
            {
                var campaigns = await _campaignRepository.GetCampaigns(false);
                campaigns.RemoveAll(campaign => campaign.IsDefaultCampaign);

                return new ReadOnlyCollection<Campaign>(campaigns);
            }
            catch (System.Exception e)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(e, nameof(GetOpenCampaignsFilteringDefaultCampaign));

                return s_emptyCampaignCollection;
            }
        }
    }
}
