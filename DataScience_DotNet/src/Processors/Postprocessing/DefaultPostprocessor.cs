/*
 * Builds the simplest scoring response: a list holding one scoring result created from the
 * aggregated label and the result config. It does not depend on the prediction value or on this
 * processor's config.
 */
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers;

namespace DataScience_DotNet.Processors.Postprocessing
{
    public class DefaultPostprocessor : Postprocessor<NoConfig, DefaultPostprocessor>
    {
        public DefaultPostprocessor() { _Config = new NoConfig(); }
        public DefaultPostprocessor(NoConfig config) : base(config) { }

        public override ScoringResponse CreateResponse(IAggregatedResult aggregatedResult, ScoringResultConfig resultConfig)
        {
            return new ScoringResponse { ScoringResultList = new() { ScoringResult.Create(aggregatedResult.Label, resultConfig) } };
        }
    }
}
