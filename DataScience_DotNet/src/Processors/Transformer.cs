using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;
using System;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Abstract implementation of the <see cref="ITransformer{TConfig}"/> interface and
    /// <see cref="Processor{TConfig, TProcessor}"/> class.
    /// </summary>
    public abstract class Transformer<TConfig, TProcessor> : Processor<TConfig, TProcessor>, ITransformer<TConfig>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        /// <summary>
        /// Subclasses implement only the AlignedSpectra overload.
        /// </summary>
        public Transformer() : base() { }

        public Transformer(TConfig config) : base(config) { }

        /// <inheritdoc />
        public abstract AlignedSpectra Transform(AlignedSpectra spectra);

        /// <inheritdoc />
        public SpectrumBundle Transform(SpectrumBundle bundle)
        {
            // Checked before aligning so the argument name appears in the exception.
            if (bundle == null) throw new ArgumentNullException(nameof(bundle));
            var spectra = new AlignedSpectra(bundle, true);
            // Round trip: bundle to aligned spectra, transform, back to a bundle.
            return Transform(spectra).ToBundle();
        }

        /// <summary>
        /// Wrap a series of actions to return a <see cref="TransformerReturnBuilder"/>.
        /// </summary>
        /// <param name="spectra">Spectra to transform.</param>
        /// <returns></returns>
        protected static TransformerReturnBuilder Transformed(AlignedSpectra spectra)
        {
            // Lets a Transform return the builder directly through its implicit conversion.
            return new TransformerReturnBuilder(spectra);
        }
    }
}
