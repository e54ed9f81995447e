using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>
    /// Any kind of processor, preprocessor, postprocessor, aligner, outlier remover, trainer, predictor, (for spectra)
    /// Should implement this interface.
    /// </summary>
    /// <typeparam name="TConfig"> The configuration of the processor.</typeparam>
    public interface IProcessor<out TConfig> : IAmConfigured<TConfig> where TConfig : IProcessorConfig
    {
        /// <summary>
        /// Hides the Config from IAmConfigured with the same type, so it can be read directly from
        /// this interface without a cast.
        /// </summary>
        new TConfig Config { get; }

        string Name { get; }
    }
}
