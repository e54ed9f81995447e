/*
 * Classifies either aligned spectra or a spectrum bundle into a sequence of string labels.
 */
using System.Collections.Generic;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
    public interface IClassifier
    {
        IEnumerable<string> Classify(AlignedSpectra spectra);
        IEnumerable<string> Classify(SpectrumBundle spectra);
    }
}
