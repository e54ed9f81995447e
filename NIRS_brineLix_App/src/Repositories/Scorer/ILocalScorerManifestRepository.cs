/*
 * Reads the locally stored scorer manifest for a scorer-associated object and stores manifests.
 */
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.Repositories.Scorer
{
    public interface ILocalScorerManifestRepository
    {
        CtsScorerManifest ReadCtsScorerManifest(IScorerAssociated scorerAssociated);

        void StoreCtsScorerManifest(CtsScorerManifest ctsScorerManifest);
    }
}
