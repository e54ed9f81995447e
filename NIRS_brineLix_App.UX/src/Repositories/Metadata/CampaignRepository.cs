/*
 * Fetches open or closed campaigns from the remote repository and saves each fetched list locally.
 * When the offline checker lets a remote failure pass, it falls back to the saved list filtered to
 * the requested state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Repositories.Metadata
{
    public class CampaignRepository : ICampaignRepository
    {
        private readonly ILocalCampaignRepository _localCampaignRepository;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;
        private readonly IRemoteCampaignRepository _remoteCampaignRepository;

        public CampaignRepository(ILocalCampaignRepository localCampaignRepository,
            IOfflineProcessingChecker offlineProcessingChecker,
            IRemoteCampaignRepository remoteCampaignRepository)
        {
            // Arguments are not checked for null, so a null dependency fails only when
            // GetCampaigns uses it.
            _localCampaignRepository = localCampaignRepository;
            _offlineProcessingChecker = offlineProcessingChecker;
            _remoteCampaignRepository = remoteCampaignRepository;
        }

        public async Task<List<Campaign>> GetCampaigns(bool isClosed)
        {
            try
            {
                var campaigns = await _remoteCampaignRepository.GetCampaigns(isClosed);
                // Each successful fetch replaces the whole local list, whichever state it asked
                // for, so the fallback keeps only the campaigns of the state asked now.
                _localCampaignRepository.ReplaceList(campaigns);
                return campaigns;
            }
            catch (Exception e)
            {
                _offlineProcessingChecker.ThrowIfNotHandleOffline(e);
                // FindAll returns a new list, so callers can change it without touching the stored
                // one. Example: after a successful fetch of closed campaigns, an offline request
                // for open ones returns an empty list.
                return _localCampaignRepository.Read().FindAll(campaign => campaign.IsClosed == isClosed);
            }
        }
    }
}
