/*
 * Holds the spectra left after outlier removal and, when something was removed, the transformer
 * that removed it, from which a scoring response is built on demand.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Models;
using DataScience_DotNet.Scorers;

namespace DataScience_DotNet.Processors
{
    public class OutlierResult
    {
        public AlignedSpectra CleanedSpectra { get; init;}

        public IOutlierTransformer<IProcessorConfig> DetectedOutlier { get; init; }

        public bool OutlierWasDetected => DetectedOutlier != null;

        public ScoringResponse Response => OutlierWasDetected ? DetectedOutlier.CreateScoringResponse() : null;
    }
}
