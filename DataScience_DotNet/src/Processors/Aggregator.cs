/*
 * Declares the abstract base for aggregators, which turn one predictor result into an aggregated
 * result. It adds only the abstract Aggregate method and hands both constructors to the processor
 * base.
 */
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Abstract implementation of the <see cref="IAggregator{TConfig}"/>.
    /// </summary>
    public abstract class Aggregator<TConfig, TProcessor> : Processor<TConfig, TProcessor>, IAggregator<TConfig>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {

        /// <param name="result">Result to be aggregated.</param>
        /// <inheritdoc />
        public abstract IAggregatedResult Aggregate(IPredictorResult result);

        public Aggregator() : base() { }

        /// <summary>
        /// Passing a config runs validation and Setup in the processor base.
        /// </summary>
        public Aggregator(TConfig config) : base(config) { }
    }
}
