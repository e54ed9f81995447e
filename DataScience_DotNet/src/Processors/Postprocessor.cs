/*
 * Base for postprocessors, which turn an aggregated result plus a result configuration into a
 * scoring response; subclasses implement only CreateResponse, while configuration handling and
 * Setup come from the processor base.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers;
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Abstract implementation of the <see cref="IPostprocessor{TConfig}"/>.
    /// </summary>
    public abstract class Postprocessor<TConfig, TProcessor> : Processor<TConfig, TProcessor>, IPostprocessor<TConfig>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public Postprocessor() : base() { }

        public Postprocessor(TConfig config) : base(config) { }

        /// <inheritdoc />
        public abstract ScoringResponse CreateResponse(IAggregatedResult aggregatedResult, ScoringResultConfig resultConfig);
    }
}
