using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataScience_DotNet.Models;
using DataScience_DotNet.Scorers;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Spectrum;
using ScoringResult = NIRS_brineLix_App.Models.Scoring.ScoringResult;

namespace NIRS_brineLix_App.Adapter.DataScience.Models
{
    /// <summary>
    /// The app's scorer over a DataScience_DotNet scorer: all spectra go in one request, and every
    /// result comes back under the name the definition gives it.
    /// </summary>
    public class DataScienceScorer : IScorer
    {
        private readonly DataScience_DotNet.Scorers.Interfaces.IScorer _scorer;

        public DataScienceScorer(IScorerAssociated scorerAssociated, DataScience_DotNet.Scorers.Interfaces.IScorer scorer)
        {
            ScorerIdentity = scorerAssociated.ScorerIdentity;
            BuildId = scorerAssociated.BuildId;
            _scorer = scorer;
        }

        /// <inheritdoc/>
        public string ScorerIdentity { get; }

        /// <inheritdoc/>
        public string BuildId { get; }

        public async Task<List<ScoringResult>> Score(List<ProcessedSpectrum> spectra)
        {
            var request = new ScoringRequest
            {
                Spectra = spectra.Select(s => new Spectrum
                {
                    Xlabel = s.Xlabel, X = s.X.Select(x => (double)x).ToList(),
                    Ylabel = s.Ylabel, Y = s.Y.Select(y => (double)y).ToList()
                }).ToList()
            };

            var response = await _scorer.ScoreAsync(request);

            // Id 0: the results are not known to the backend yet.
            return response.ScoringResultList
                .Select(r => new ScoringResult(0, r.Name, ScoringTypes.TypeMap.First(t => t.Value == r.Type).Key, r.Value, r.Unit))
                .ToList();
        }
    }
}
