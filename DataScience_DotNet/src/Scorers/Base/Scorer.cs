/*
 * Base for scorers built from a definition of type TDefinition: subclasses implement
 * single-request Score and ScoreAsync, and this class adds batch scoring over many requests.
 * Definition, name and tags are set by the constructor and stay settable afterward.
 */
using DataScience_DotNet.Scorers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DataScience_DotNet.Scorers.Base
{
    public abstract class Scorer<TDefinition> : IScorer
    {
        public TDefinition Definition { get; set; }

        public object GetDefinition()
        {
            return Definition;
        }

        public string Name { get; set; } = "Scorer";
        public List<string> Tags { get; set; } = new();
        public static Type DefinitionType = typeof(TDefinition);

        public abstract ScoringResponse Score(ScoringRequest scoringRequest);

        public abstract Task<ScoringResponse> ScoreAsync(ScoringRequest scoringRequest);

        public Scorer(TDefinition definition, string name = "Scorer", List<string> tags = null)
        {
            Definition = definition;
            Name = name;
            // A null tags argument gives an empty list, so construction never leaves Tags null.
            Tags = tags == null ? new() : tags;
        }

        public string Version { get; set; }

        /// <summary>
        /// Lazy: requests are scored only as the result is enumerated, and again on each
        /// enumeration.
        /// </summary>
        public IEnumerable<ScoringResponse> Score(IEnumerable<ScoringRequest> scoringRequests) =>
            scoringRequests.Select(scoringRequest => Score(scoringRequest));

        /// <summary>
        /// Runs the synchronous Score for each request on the thread pool and waits for all of
        /// them, so results keep request order; the subclass ScoreAsync is not called here.
        /// </summary>
        public async Task<IEnumerable<ScoringResponse>> ScoreAsync(IEnumerable<ScoringRequest> scoringRequests) =>
            await Task.WhenAll(scoringRequests.Select(scoringRequest => Task.Run(() => Score(scoringRequest))));
    }
}
