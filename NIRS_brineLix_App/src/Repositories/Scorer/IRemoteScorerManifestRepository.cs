/*
 * Fetches a scorer manifest for the given scorer info and app identity.
 */
using NIRS_brineLix_App.Models.Scorer;

using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Scorer
{
    public interface IRemoteScorerManifestRepository
    {
        Task<CtsScorerManifest> GetCtsScorerManifest(ScorerInfo scorerInfo, Guid appIdentity);
    }
}
