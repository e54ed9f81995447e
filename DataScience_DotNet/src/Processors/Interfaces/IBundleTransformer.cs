/*
 * Maps one spectrum bundle to another spectrum bundle.
 */
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IBundleTransformer
    {
        SpectrumBundle Transform(SpectrumBundle spectra);
    }
}
