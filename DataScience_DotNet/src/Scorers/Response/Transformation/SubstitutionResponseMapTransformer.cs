/*
 * Rewrites results that the configured result matcher accepts by applying the config's
 * Substitutions through ScoringResult.Update, keeping other results as they are. The change is
 * made to the response under ResponseKey, or to every response in the map when ResponseKey is
 * null. The config requires the matcher and the substitution map but allows a null key, since null
 * selects all responses.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Scorers.Response.Transformation
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SubstitutionResponseMapTransformerConfig : ProcessorConfig
    {
        public string ResponseKey;
        public IResultMatcher<IProcessorConfig> ResultMatcher;
        public Dictionary<string, string> Substitutions;

        public override void Validate()
        {
            if (ResultMatcher == null) throw new ArgumentNullException("ResultMatcher cannot be null.");
            if (Substitutions == null) throw new ArgumentNullException("Substitutions cannot be null.");
        }

        public bool Equals(SubstitutionResponseMapTransformerConfig other)
        {
            if (other == null) return false;
            return ResponseKey == other.ResponseKey &&
                ResultMatcher.Config.Equals(other.ResultMatcher.Config) &&
                Substitutions.Matches(other.Substitutions);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is SubstitutionResponseMapTransformerConfig substitutionConfig &&
                   Equals(substitutionConfig);
        }
    }

    public class SubstitutionResponseMapTransformer : ResponseMapTransformer<SubstitutionResponseMapTransformerConfig, SubstitutionResponseMapTransformer>
    {
        public SubstitutionResponseMapTransformer() { }
        public SubstitutionResponseMapTransformer(SubstitutionResponseMapTransformerConfig config) : base(config) { }

        /// <summary>
        /// Builds a new ScoringResponse with a new result list in the original order, matched
        /// results replaced by Update's return value; only ScoringResultList is set on it.
        /// </summary>
        private ScoringResponse Transform(ScoringResponse response)
        {
            var newResultList = new List<ScoringResult>();
            foreach (var result in response.ScoringResultList)
            {
                if (Config.ResultMatcher.Matches(result)) newResultList.Add(result.Update(Config.Substitutions));
                else newResultList.Add(result);
            }

            return new()
            {
                ScoringResultList = newResultList
            };
        }

        public override Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> responses)
        {
            var key = Config.ResponseKey;
            if (key == null)
            {
                // With no key, a new dictionary with the same keys is built from transformed
                // responses, so the input dictionary's entries are not replaced.
                return responses.Keys.ToDictionary(k => k, k => Transform(responses[k]));
            }
            else
            {
                if (!responses.ContainsKey(key)) return responses;
                // With a key, only that entry is replaced, in the dictionary passed in, which is
                // then returned; an absent key returns the map unchanged.
                responses[key] = Transform(responses[Config.ResponseKey]);
                return responses;
            }
        }
    }
}
