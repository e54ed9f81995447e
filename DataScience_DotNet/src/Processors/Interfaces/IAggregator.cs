/*
 * Configured processor that reduces a predictor result to one aggregated label and prediction.
 */
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IAggregator<out TConfig> : IProcessor<TConfig>
    where TConfig : IProcessorConfig
    {
        IAggregatedResult Aggregate(IPredictorResult result);
    }
}
