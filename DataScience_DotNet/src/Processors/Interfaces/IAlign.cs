using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary> Represents a spectral data core converter. </summary>
    public interface IAlign
    {
        /// <summary>
        /// Turns a bundle of spectra into the aligned form.
        /// </summary>
        AlignedSpectra Align(SpectrumBundle spectra);
    }
}
