/*
 * Applies the transformer paired with the first condition that matches the response map, and
 * returns the map unchanged when none matches.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Scorers.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Scorers.Response.Transformation
{
    public class ConditionalResponseMapTransformer: ResponseMapTransformer<ConditionalResponseMapTransformerConfig, ConditionalResponseMapTransformer>
    {
        public ConditionalResponseMapTransformer() { }
        public ConditionalResponseMapTransformer(ConditionalResponseMapTransformerConfig config) : base(config) { }

        public override Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> responses)
        {
            // Conditions and Transformers are paired by position; Zip stops at the shorter list,
            // so unpaired entries are ignored, and later pairs are not tested after a match.
            var conditionTransformerMap = Config.Conditions.Zip(Config.Transformers, (c, t) => (c, t));
            foreach ((var condition, var transformer) in conditionTransformerMap)
            {
                if (condition.Matches(responses)) return transformer.Transform(responses);
            }
            return responses;
        }
    }
}
