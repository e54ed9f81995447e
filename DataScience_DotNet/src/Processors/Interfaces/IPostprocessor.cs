using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Scorers;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>
    /// This processor provides postprocessing of result counts.
    /// </summary>
    /// <typeparam name="TConfig">The processor configuration type.</typeparam>
    public interface IPostprocessor<out TConfig> : IProcessor<TConfig> where TConfig : IProcessorConfig
    {
        /// <summary>
        /// Redeclared with new so that the typed Config can be read from this interface without a
        /// cast.
        /// </summary>
        new TConfig Config { get; }

        /// <summary>Creates a result response.</summary>
        /// <param name="aggregatedResult">The aggregated result.</param>
        /// <param name="resultConfig">The result configuration.</param>
        /// <returns>
        /// <para>Scoring Response</para>
        /// <para>scoring response is a model which represents the scoring models (like sample, spectra, cls, etc)
        /// and has functions to get the final sample/result/spectra...</para>
        /// </returns>
        ScoringResponse CreateResponse(IAggregatedResult aggregatedResult, ScoringResultConfig resultConfig);
    }
}
