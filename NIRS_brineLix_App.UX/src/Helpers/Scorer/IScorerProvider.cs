/*
 * Registers a scorer manifest under a use case identity and returns the scorer for an identity;
 * its cache can be cleared.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.UX.Helpers.Scorer
{
    public interface IScorerProvider : ICache
    {
        Task Register(string useCaseIdentity, ScorerManifest scorerManifest);

        Task<IScorer> Get(string useCaseIdentity);
    }
}
