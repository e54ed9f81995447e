/*
 * Cleans outliers from aligned spectra or from a bundle, returning an OutlierResult.
 */
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface ICleanOutlier
    {
        OutlierResult Clean(AlignedSpectra spectra);

        OutlierResult Clean(SpectrumBundle bundle);
    }
}
