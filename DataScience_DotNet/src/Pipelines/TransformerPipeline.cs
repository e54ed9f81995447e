using System.Collections.Generic;
using MessagePack;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Pipelines
{
    /// <summary>
    /// Applies its steps in order. Align turns a raw bundle into aligned spectra and runs the steps
    /// on them.
    /// </summary>
    [MessagePackObject(true)]
    public class TransformerPipeline : IAlign, IAlignedTransformer, IBundleTransformer
    {
        public List<ITransformer<IProcessorConfig>> Steps { get; set; }

        public static TransformerPipeline GetEmpty() => new() { Steps = new List<ITransformer<IProcessorConfig>>() };

        public AlignedSpectra Transform(AlignedSpectra spectra)
        {
            foreach (var step in Steps)
            {
                spectra = step.Transform(spectra);
            }
            return spectra;
        }

        public SpectrumBundle Transform(SpectrumBundle bundle) => Align(bundle).ToBundle();

        public AlignedSpectra Align(SpectrumBundle spectra) => Transform(new AlignedSpectra(spectra, true));
    }
}
