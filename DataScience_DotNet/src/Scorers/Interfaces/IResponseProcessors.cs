using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Scorers.Interfaces
{
    /// <summary>
    /// The response processors, covariant on TConfig so they can be held as X&lt;IProcessorConfig&gt;.
    /// </summary>
    public interface IResultMatcher<out TConfig> : IProcessor<TConfig>, IMatchResults where TConfig : IProcessorConfig
    {
    }

    public interface IResponseMatcher<out TConfig> : IProcessor<TConfig>, IMatchResponses where TConfig : IProcessorConfig
    {
    }

    public interface IResponseMapMatcher<out TConfig> : IProcessor<TConfig>, IMatchResponseMaps where TConfig : IProcessorConfig
    {
    }

    public interface IResponseMapTransformer<out TConfig> : IProcessor<TConfig>, ITransformResponseMaps where TConfig : IProcessorConfig
    {
    }

    public interface IResponseAggregator<out TConfig> : IProcessor<TConfig>, IAggregateResponses where TConfig : IProcessorConfig
    {
    }
}
