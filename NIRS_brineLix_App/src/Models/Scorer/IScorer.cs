/*
 * Scores a list of processed spectra asynchronously, and every scorer-associated object also
 * exposes a scorer identity and a build id.
 */
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.Spectrum;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Models.Scorer
{
    public interface IScorer : IScorerAssociated
    {
        Task<List<ScoringResult>> Score(List<ProcessedSpectrum> spectra);
    }

    public interface IScorerAssociated
    {
        string ScorerIdentity { get; }

        string BuildId { get; }
    }
}
