using System.Collections.Generic;
using MessagePack;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Pipelines.Outlier
{
    /// <summary>
    /// Runs its steps in order, each on the spectra the previous one kept, and fires when any step
    /// detects an outlier (OutlierStepMode.FireWhenAny): that step's result is returned.
    /// </summary>
    [MessagePackObject(true)]
    public class OutlierPipeline : ICleanOutlier
    {
        public List<IOutlierTransformer<IProcessorConfig>> Steps { get; set; }

        public static OutlierPipeline GetEmpty() => new() { Steps = new List<IOutlierTransformer<IProcessorConfig>>() };

        public OutlierResult Clean(AlignedSpectra spectra)
        {
            foreach (var step in Steps)
            {
                var result = step.Clean(spectra);
                if (result.OutlierWasDetected)
                    return result;
                spectra = result.CleanedSpectra;
            }
            return new OutlierResult { CleanedSpectra = spectra };
        }

        public OutlierResult Clean(SpectrumBundle bundle) => Clean(new AlignedSpectra(bundle, true));
    }
}
