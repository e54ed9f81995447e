/*
 * Caches scorer manifests in the user-session LiteDB database. Each manifest is identified by the
 * pair of scorer identity and build id. Reads and writes share one predicate, so a stored manifest
 * is found by any IScorerAssociated with the same pair.
 */
#region

using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Services.LiteDb;
using System.Linq;

#endregion

namespace NIRS_brineLix_App.Repositories.Scorer
{
    public class LocalScorerManifestRepository : ILocalScorerManifestRepository
    {
        /// <summary>
        /// Renaming this collection would leave previously stored manifests unread.
        /// </summary>
        private const string
            collectionNameCtsScorerManifest =
                "CtsScorerManifest"; // Do not change! Changing will cause stored data not to be available anymore.

        private readonly ILiteDbService _liteDbService;

        public LocalScorerManifestRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));

            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public CtsScorerManifest ReadCtsScorerManifest(IScorerAssociated scorerAssociated)
        {
            Preconditions.ThrowIfNull(scorerAssociated, nameof(scorerAssociated));

            // Returns null when no manifest is cached for that scorer and build.
            return _liteDbService.ReadWithFilter<CtsScorerManifest>(GetPredicate(scorerAssociated),
                    collectionNameCtsScorerManifest)
                .FirstOrDefault();
        }

        public void StoreCtsScorerManifest(CtsScorerManifest ctsScorerManifest)
        {
            Preconditions.ThrowIfNull(ctsScorerManifest, nameof(ctsScorerManifest));

            // The manifest itself is passed as the IScorerAssociated, so it replaces the entry
            // that matches its own identity and build id.
            _liteDbService.Replace(ctsScorerManifest, GetPredicate(ctsScorerManifest), collectionNameCtsScorerManifest);
        }

        private static System.Linq.Expressions.Expression<System.Func<CtsScorerManifest, bool>> GetPredicate(
            IScorerAssociated scorerAssociated)
        {
            // Both fields must match. A different build of the same scorer is a separate entry.
            return ctsScorerManifest =>
                ctsScorerManifest.ScorerIdentity == scorerAssociated.ScorerIdentity &&
                ctsScorerManifest.BuildId == scorerAssociated.BuildId;
        }
    }
}
