/*
 * Maps aligned spectra to new aligned spectra.
 */
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IAlignedTransformer
    {
        AlignedSpectra Transform(AlignedSpectra spectra);
    }
}
