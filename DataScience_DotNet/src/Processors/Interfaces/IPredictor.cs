using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>
    /// Represents a predictor, prediction model, for different kind of spectral input (bundle, aligned spectra, feature matrix, matrix)
    /// </summary>
    public interface IPredictor<out TConfig, TPred> :
        IBundlePredictor<TPred>,
        IAlignedPredictor<TPred>,
        IFeatureMatrixPredictor<TPred>,
        IMatrixPredictor<TPred>,
        IProcessor<TConfig>
        where TConfig : IProcessorConfig
        where TPred : IPredictorResult
    {
        /// <summary>
        /// Redeclared with new to resolve the Config member, which reaches this interface through
        /// more than one parent interface.
        /// </summary>
        new TConfig Config { get; }
    }
}
