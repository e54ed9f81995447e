/*
 * Runs a full scoring request: the shared preprocessing pipeline aligns it, outlier detection
 * optionally checks it, and then every sub-scorer scores it. Their responses are keyed by
 * sub-scorer name and merged by the configured aggregation pipeline or by a DefaultAggregator. A
 * detected outlier ends scoring early with the outlier result's response. Score runs the
 * sub-scorers one after another and ScoreAsync runs them concurrently; both depend on unique
 * names, which the constructor enforces.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Scorers.Base;
using DataScience_DotNet.Scorers.Response.Aggregation;
using MessagePack;
using System;
using DataScience_DotNet.Pipelines;
using DataScience_DotNet.Pipelines.Outlier;
using DataScience_DotNet.Scorers.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Scorers.v1
{
    [MessagePackObject(true)]
    public class Scorer : Base.Scorer<ScorerDefinition>
    {
        public static string VersionTag = "v1";
        private IAggregateResponses defaultAggregator = new DefaultAggregator();

        public Scorer(ScorerDefinition definition, string name = "Scorer", List<string> tags = null) : base(definition,
            name, tags)
        {
            Version = VersionTag;
            // Duplicate names would make the name-keyed response map collide and ToDictionary
            // below throw, so they are rejected here with a clearer message.
            if(SubScorers.Select(subScorer => subScorer.Name).Distinct().Count() != SubScorers.Count) 
                throw new ArgumentException("SubScorers need to have distinct names.");
            // Maps each name to its list position so GetSubScorer can find a sub-scorer by name.
            SubScorerMap = SubScorers.ToDictionary(subScorer => subScorer.Name, subScorer => SubScorers.IndexOf(subScorer));
        }
        

        /// Helper to get processed sections
        private TransformerPipeline SharedPreprocessing => Definition.SharedPreprocessing;
        private OutlierPipeline OutlierDetection => Definition.OutlierDetection;
        private List<SubScorer> SubScorers => Definition.SubScorers;
        private ResponseAggregationPipeline SubScorerAggregation => Definition.SubScorerAggregation;

        private Dictionary<string, int> SubScorerMap { get; set; }
        
        private SubScorer GetSubScorer(string name) => SubScorers[SubScorerMap[name]];

        /// <summary>
        /// A non-null score in the pair means an outlier was found and scoring must stop; otherwise
        /// spectra is the aligned data, cleaned as well when outlier detection is configured.
        /// </summary>
        private (AlignedSpectra spectra, OutlierResult score) AlignAndClean(ScoringRequest scoringRequest)
        {
            var spectra = SharedPreprocessing.Align(scoringRequest);
            if (OutlierDetection != null)
            {
                var score = OutlierDetection.Clean(spectra);
                if (score.OutlierWasDetected)
                {
                    return (spectra, score);
                }
                spectra = score.CleanedSpectra;
            }

            return (spectra, null);
        }

        private ScoringResponse AggregateResponses(Dictionary<string, ScoringResponse> responses)
        {
            if (SubScorerAggregation != null)
            {
                return SubScorerAggregation.Aggregate(responses);
            }
            return defaultAggregator.Aggregate(responses);
        }
        
        public override ScoringResponse Score(ScoringRequest scoringRequest)
        {
            var (spectra, score) = AlignAndClean(scoringRequest);
            if (score != null) return score.Response;
            
            // Each sub-scorer receives the same spectra object, one at a time.
            var responses = SubScorerMap.Keys.Select(name => (name, GetSubScorer(name).Score(spectra)))
                .ToDictionary(t => t.Item1, t => t.Item2);
            return AggregateResponses(responses);
        }

        public override async Task<ScoringResponse> ScoreAsync(ScoringRequest scoringRequest)
        {
            var (spectra, score) = AlignAndClean(scoringRequest);
            if (score != null) return score.Response;
            
            // Task.WhenAll returns results in task order, so position i in _responses belongs to
            // SubScorers[i]; IndexOf recovers that position for each response to find its name.
            var tasks = SubScorers.Select(subScorer => Task.Run(() => subScorer.Score(spectra)));
            var _responses = (await Task.WhenAll(tasks)).ToList();
            var responses = _responses.ToDictionary(r => SubScorers[_responses.IndexOf(r)].Name, r => r);
            return AggregateResponses(responses);
        }
    }
}
