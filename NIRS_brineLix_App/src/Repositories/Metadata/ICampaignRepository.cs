/*
 * Fetches campaigns remotely according to whether they are closed, and caches campaign lists
 * locally with store, read, replace and clear.
 */
using NIRS_brineLix_App.Models.Metadata;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Metadata
{
    public interface ICampaignRepository
    {
        Task<List<Campaign>> GetCampaigns(bool isClosed);
    }

    public interface ILocalCampaignRepository
    {
        void StoreList(List<Campaign> listCampaigns);

        List<Campaign> Read();

        void ReplaceList(List<Campaign> listCampaigns);

        void RemoveAll();
    }
}
