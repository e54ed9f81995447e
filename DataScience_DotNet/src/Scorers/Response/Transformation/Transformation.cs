/*
 * Provides two map-transformer configs and one transformer. The append transformer reads a
 * response key and a fixed list of results from its config and adds those results to the matching
 * response in place. The conditional config pairs response-map matchers with transformer chains
 * and checks both lists before use; its equality compares members by their configs. Both configs
 * implement Validate plus a ProcessorConfig-level Equals that downcasts and returns false for any
 * other config type.
 */
using MessagePack;
using System;
using System.Linq;
using System.Collections.Generic;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;

namespace DataScience_DotNet.Scorers.Response.Transformation
{
    [MessagePackObject(true)]
    public class AppendResponseMapTransformerConfig : ProcessorConfig
    {
        public string ResponseKey { get; init; }
        public List<ScoringResult> ScoringResults { get; init; }

        public override void Validate()
        {
            if (ResponseKey == null)
            {
                // Both members are checked here because GetHashCode, Equals and the transformer
                // read them without null checks.
                throw new ArgumentNullException("ResponseKey cannot be null.");
            }

            if (ScoringResults == null)
            {
                throw new ArgumentNullException("ScoringResults cannot be null.");
            }
        }

        public override int GetHashCode()
        {
            // XOR folds each result in, so reordering ScoringResults leaves the hash unchanged.
            var hashCode = ResponseKey.GetHashCode();
            foreach(var r in ScoringResults) hashCode ^= r.GetHashCode();
            return hashCode;
        }

        public bool Equals(AppendResponseMapTransformerConfig other)
        {
            if (other == null) return false;
            var equalKeys = ResponseKey == other.ResponseKey;
            var equalScoringResults = ScoringResults.IsEqual(other.ScoringResults);
            return equalKeys && equalScoringResults;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            // A config of a different type gives false rather than an exception.
            var cast = other as AppendResponseMapTransformerConfig;
            return cast != null && Equals(cast);
        }
    }

    public class AppendResponseMapTransformer : ResponseMapTransformer<AppendResponseMapTransformerConfig, AppendResponseMapTransformer>
    {
        public AppendResponseMapTransformer() : base() {}

        public AppendResponseMapTransformer(AppendResponseMapTransformerConfig config) : base(config) {}

        private string ResponseKey => Config.ResponseKey;
        private List<ScoringResult> ScoringResults => Config.ScoringResults;
        public override Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> responses)
        {
            // A missing key leaves the map untouched; otherwise the config's own ScoringResult
            // objects are appended to the existing list, e.g. key "a" holding [r1] with config
            // [r2, r3] becomes [r1, r2, r3], and the caller's dictionary is returned, not a copy.
            if (responses.ContainsKey(ResponseKey))
            {
                responses[ResponseKey].ScoringResultList.AddRange(ScoringResults);
            }

            return responses;
        }
    }

    [MessagePackObject(true)]
    public class ConditionalResponseMapTransformerConfig : ProcessorConfig
    {
        /// <summary>
        /// Public fields, not properties; Validate requires equal counts so the two lists can be
        /// read position by position, as Equals does with Zip.
        /// </summary>
        public List<IResponseMapMatcher<IProcessorConfig>> Conditions;

        public List<ResponseMapTransformerChain> Transformers;

        public override void Validate()
        {
            if (Conditions == null)
            {
                throw new ArgumentNullException("Conditions cannot be null.");
            }
            
            if (Transformers == null)
            {
                throw new ArgumentNullException("Transformers cannot be null.");
            }

            // Runs after both null checks, since Count on a null list would throw
            // NullReferenceException instead of the intended message.
            if (Conditions.Count != Transformers.Count)
            {
                throw new ArgumentNullException("Conditions and Transformers need to be of same size.");
            }
            
            if (Conditions.Any(c => c == null))
            {
                throw new ArgumentNullException("Cannot have null conditions.");
            }
            
            if (Transformers.Any(t => t == null))
            {
                throw new ArgumentNullException("Cannot have null transformers.");
            }
        }

        public bool Equals(ConditionalResponseMapTransformerConfig other)
        {
            if (other == null) return false;
            // Each condition is compared with the one at the same position in other by Config, so
            // distinct matcher instances count as equal when their configs are equal.
            var conditionsEqual = Conditions
                .Zip(other.Conditions, (c1, c2) => c1.Config.Equals(c2.Config))
                .All();

            var transformerEqual = Transformers
                .Zip(other.Transformers, (t1, t2) => t1.Config.Equals(t2.Config))
                .All();

            return conditionsEqual && transformerEqual;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            var cast = other as ConditionalResponseMapTransformerConfig;
            return cast != null && Equals(cast);
        }
    }
}
