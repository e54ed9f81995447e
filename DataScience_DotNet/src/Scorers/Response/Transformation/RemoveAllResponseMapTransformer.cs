/*
 * Clears every result from the response stored under one key, leaving the response itself in the
 * map. The config must name that key, and configs compare equal when their keys hash alike.
 */
using DataScience_DotNet.Processors;
using MessagePack;
using System;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response.Transformation
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class RemoveAllResponseMapTransformerConfig : ProcessorConfig
    {
        public string ResponseKey { get; init; }

        public override void Validate()
        {
            if (ResponseKey == null) throw new ArgumentNullException("ResponseKey cannot be null.");
        }

        public override int GetHashCode()
        {
            return ResponseKey.GetHashCode();
        }

        public bool Equals(RemoveAllResponseMapTransformerConfig other)
        {
            if (other == null) return false;
            return GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is RemoveAllResponseMapTransformerConfig removeAllConfig &&
                Equals(removeAllConfig);
        }
    }

    public class RemoveAllResponseMapTransformer : ResponseMapTransformer<RemoveAllResponseMapTransformerConfig, RemoveAllResponseMapTransformer>
    {
        public RemoveAllResponseMapTransformer() { }
        public RemoveAllResponseMapTransformer(RemoveAllResponseMapTransformerConfig config) : base(config) { }

        private string ResponseKey => Config.ResponseKey;

        public override Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> responses)
        {
            // An absent key leaves the map as it is.
            if (responses.ContainsKey(ResponseKey))
            {
                // The list is replaced by a new empty one on the existing response object, so the
                // map passed in is changed in place and also returned; anything else holding that
                // response sees the cleared list.
                responses[ResponseKey].ScoringResultList = new();
            }
            return responses;
        }
    }
}
