/*
 * Builds a scorer asynchronously from its manifest, returning a task of IScorer.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.Factories.Scorer
{
    public interface IScorerFactory
    {
        Task<IScorer> Get(ScorerManifest scorerManifest);
    }
}
