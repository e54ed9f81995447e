/*
 * Tests a map of named responses by picking out the response stored under the configured
 * ResponseKey and handing it to the configured response matcher, so a matcher of single responses
 * can decide for the whole map.
 */
using DataScience_DotNet.Scorers.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using MessagePack;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response.Matching
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class ResponseKeyResponseMapMatcherConfig : ProcessorConfig
    {
        public string ResponseKey;
        public IResponseMatcher<IProcessorConfig> ResponseMatcher;

        public override int GetHashCode()
        {
            // The hash combines the key with the inner matcher's config, and the Equals overloads
            // compare only these hashes.
            return (ResponseKey, ResponseMatcher.Config).GetHashCode();
        }

        public bool Equals(ResponseKeyResponseMapMatcherConfig other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is ResponseKeyResponseMapMatcherConfig responseKeyConfig &&
                   Equals(responseKeyConfig);
        }
    }

    public class ResponseKeyResponseMapMatcher : ResponseMapMatcher<ResponseKeyResponseMapMatcherConfig, ResponseKeyResponseMapMatcher>
    {
        public ResponseKeyResponseMapMatcher() { }
        public ResponseKeyResponseMapMatcher(ResponseKeyResponseMapMatcherConfig config) : base(config) { }

        public override bool Matches(Dictionary<string, ScoringResponse> responses)
        {
            // A missing key means no match, so the inner matcher is only called for responses
            // present in the map.
            if (!responses.ContainsKey(Config.ResponseKey)) return false;
            return Config.ResponseMatcher.Matches(responses[Config.ResponseKey]);
        }
    }
}
