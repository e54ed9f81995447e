/*
 * Runs a list of response map transformers one after another, feeding each the map returned by the
 * one before. Validation rejects a missing list and any null entry, and chains are compared by
 * checking the transformers' configs pair by pair in order.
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
    public class ResponseMapTransformerChainConfig : ProcessorConfig
    {
        public List<IResponseMapTransformer<IProcessorConfig>> Transformers;

        public override void Validate()
        {
            if (Transformers == null) throw new ArgumentNullException("Transformers cannot be null.");
            if (Transformers.Any(t => t == null)) throw new ArgumentNullException("Cannot have null transformers.");
        }

        public bool Equals(ResponseMapTransformerChainConfig other)
        {
            if (other == null) return false;
            // Zip pairs the two lists by position, and each pair is compared through its Config's
            // Equals.
            return Transformers.Zip(other.Transformers, (t1, t2) => t1.Config.Equals(t2.Config)).All();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is ResponseMapTransformerChainConfig chainConfig &&
                   Equals(chainConfig);
        }
    }

    public class ResponseMapTransformerChain : ResponseMapTransformer<ResponseMapTransformerChainConfig, ResponseMapTransformerChain>
    {
        public ResponseMapTransformerChain() { }
        public ResponseMapTransformerChain(ResponseMapTransformerChainConfig config) : base(config) { }

        public override Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> responses)
        {
            foreach (var transformer in Config.Transformers)
            {
                // Order matters: each transformer sees the output of the previous one, and an
                // empty list returns the input map unchanged.
                responses = transformer.Transform(responses);
            }
            return responses;
        }
    }
}
