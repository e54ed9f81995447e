/*
 * Decides whether a whole ScoringResponse matches by testing its results one at a time with the
 * result matcher held in the config, succeeding as soon as any one matches.
 */
using DataScience_DotNet.Scorers.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using MessagePack;
using System.Linq;

namespace DataScience_DotNet.Scorers.Response.Matching
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class MatchesAnyResultResponseMatcherConfig : ProcessorConfig
    {
        public IResultMatcher<IProcessorConfig> ResultMatcher;

        public override int GetHashCode()
        {
            // Both Equals overloads compare these hashes, so equality of these configs reduces to
            // the hash of the inner matcher's config.
            return ResultMatcher.Config.GetHashCode();
        }

        public bool Equals(MatchesAnyResultResponseMatcherConfig other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is MatchesAnyResultResponseMatcherConfig matchesAnyConfig &&
                   Equals(matchesAnyConfig);
        }
    }

    public class MatchesAnyResultResponseMatcher : ResponseMatcher<MatchesAnyResultResponseMatcherConfig, MatchesAnyResultResponseMatcher>
    {
        public MatchesAnyResultResponseMatcher() { }
        public MatchesAnyResultResponseMatcher(MatchesAnyResultResponseMatcherConfig config) : base(config) { }

        public override bool Matches(ScoringResponse response)
        {
            if (response == null) return false;
            // Any stops at the first matching result; a response with an empty result list gives
            // false.
            return response.ScoringResultList.Any(result => Config.ResultMatcher.Matches(result));
        }
    }
}
