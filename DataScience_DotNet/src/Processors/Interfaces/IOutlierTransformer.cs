namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>
    /// A transformer that drops outlying spectra and can answer with the outlier response.
    /// </summary>
    public interface IOutlierTransformer<out TConfig> : ITransformer<TConfig>, ICleanOutlier, ICanCreateOutlierResponse
        where TConfig : IProcessorConfig
    {
    }
}
