/*
 * Caches campaigns in the user-session LiteDB database, in one collection. Campaigns can be
 * appended, read back, replaced as a whole list, or cleared.
 */
#region

using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Services.LiteDb;
using System.Collections.Generic;

#endregion

namespace NIRS_brineLix_App.Repositories.Metadata
{
    public class LocalCampaignRepository : ILocalCampaignRepository
    {
        private const string collectionName = "LocalCampaign";

        private readonly ILiteDbService _liteDbService;

        public LocalCampaignRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public void StoreList(List<Campaign> listCampaigns)
        {
            // Every element must be non-null before any campaign is written. This check uses the
            // contains-null helper, not the null-or-contains-null helper used for display
            // templates.
            Preconditions.ThrowIfEnumerableContainsNullValues(listCampaigns, nameof(listCampaigns));

            // Each campaign is stored as its own entry. This loop does not match against entries
            // that are already there.
            foreach (Campaign campaign in listCampaigns) _liteDbService.Store(campaign, collectionName);
        }

        public List<Campaign> Read()
        {
            return _liteDbService.Read<Campaign>(collectionName);
        }

        public void ReplaceList(List<Campaign> listCampaigns)
        {
            Preconditions.ThrowIfEnumerableContainsNullValues(listCampaigns, nameof(listCampaigns));

            // Clearing and storing are separate steps. A failure during the loop leaves only part
            // of the new list stored.
            _liteDbService.RemoveAll(collectionName);
            foreach (Campaign campaign in listCampaigns) _liteDbService.Store(campaign, collectionName);
        }

        public void RemoveAll()
        {
            _liteDbService.RemoveAll(collectionName);
        }
    }
}
