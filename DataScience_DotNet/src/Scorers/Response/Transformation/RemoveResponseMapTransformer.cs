/*
 * Removes, from the response stored under one key, each result that the configured result matcher
 * accepts, and leaves other responses untouched. The config requires both the key and the matcher,
 * and its hash combines the key's hash with the matcher config's hash by XOR.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;
using MessagePack;
using System;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response.Transformation
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class RemoveResponseMapTransformerConfig : ProcessorConfig
    {
        public string ResponseKey { get; init; }
        public IResultMatcher<IProcessorConfig> ResultMatcher { get; init; }

        public override void Validate()
        {
            if (ResponseKey == null) throw new ArgumentNullException("ResponseKey cannot be null.");
            if (ResultMatcher == null) throw new ArgumentNullException("ResultMatcher cannot be null.");
        }

        public override int GetHashCode()
        {
            int hash = ResponseKey.GetHashCode();
            hash ^= ResultMatcher.Config.GetHashCode();
            return hash;
        }

        public bool Equals(RemoveResponseMapTransformerConfig other)
        {
            if (other == null) return false;
            return GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is RemoveResponseMapTransformerConfig removeConfig &&
                   Equals(removeConfig);
        }
    }

    public class RemoveResponseMapTransformer : ResponseMapTransformer<RemoveResponseMapTransformerConfig, RemoveResponseMapTransformer>
    {
        public RemoveResponseMapTransformer() { }
        public RemoveResponseMapTransformer(RemoveResponseMapTransformerConfig config) : base(config) { }

        private string ResponseKey => Config.ResponseKey;

        public override Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> responses)
        {
            if (responses.ContainsKey(ResponseKey))
            {
                var toRemove = new List<int>();
                // Positions of matching results are collected first, so the list is not modified
                // while it is being enumerated.
                foreach ((var i, var result) in It.Enumerate(responses[ResponseKey].ScoringResultList))
                {
                    if (Config.ResultMatcher.Matches(result)) toRemove.Add(i);
                }
                // Removing from the highest index down keeps the remaining indices valid: with
                // matches at 1 and 3 in five results, removing 3 then 1 works, whereas removing 1
                // first would shift the old index 3 result to index 2.
                toRemove.Reverse();
                foreach (var index in toRemove)
                {
                    responses[ResponseKey].ScoringResultList.RemoveAt(index);
                }
            }
            // The same dictionary is returned, with its result list edited in place.
            return responses;
        }
    }
}
