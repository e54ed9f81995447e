/*
 * Returns the open campaigns as a read-only collection, with the default campaign filtered out.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Metadata;

namespace NIRS_brineLix_App.UX.Helpers.Metadata
{
    public interface ICampaignManager
    {
        Task<ReadOnlyCollection<Campaign>> GetOpenCampaignsFilteringDefaultCampaign();
    }
}
