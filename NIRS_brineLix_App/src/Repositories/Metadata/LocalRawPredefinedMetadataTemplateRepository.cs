/*
 * Caches raw predefined metadata templates in the user-session LiteDB database, keyed by their
 * Identity string. Get and Replace both match on Identity, so a template written by Replace is
 * later found by Get. Store adds an entry without matching anything.
 */
#region

using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Services.LiteDb;
using System.Linq;

#endregion

namespace NIRS_brineLix_App.Repositories.Metadata
{
    public class LocalRawPredefinedMetadataTemplateRepository : ILocalRawPredefinedMetadataTemplateRepository
    {
        private const string collectionName = "LocalRawPredefinedMetadataTemplate";

        private readonly ILiteDbService _liteDbService;

        public LocalRawPredefinedMetadataTemplateRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public void Store(RawPredefinedMetadataTemplate rawTemplate)
        {
            Preconditions.ThrowIfNull(rawTemplate, nameof(rawTemplate));

            _liteDbService.Store(rawTemplate, collectionName);
        }

        public RawPredefinedMetadataTemplate Get(string identity)
        {
            // A null or whitespace identity is rejected before any query runs.
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(identity, nameof(identity));

            // Returns null when no template with that identity is cached. If Store has added
            // duplicates, the first one returned wins.
            return _liteDbService
                .ReadWithFilter<RawPredefinedMetadataTemplate>(rawTemplate => rawTemplate.Identity == identity,
                    collectionName)
                .FirstOrDefault();
        }

        public void Replace(RawPredefinedMetadataTemplate rawTemplate)
        {
            Preconditions.ThrowIfNull(rawTemplate, nameof(rawTemplate));

            // The predicate captures the incoming template's Identity, so only the stored entry
            // with the same Identity is targeted.
            _liteDbService.Replace(rawTemplate,
                storedRawTemplate => storedRawTemplate.Identity == rawTemplate.Identity, collectionName);
        }

        public void RemoveAll()
        {
            _liteDbService.RemoveAll(collectionName);
        }
    }
}
