using System.Collections.Generic;
using MessagePack;

namespace DataScience_DotNet.Models
{
    /// <summary>
    /// One measured spectrum: Y over the frequency axis X, with the axis labels that tell the units.
    /// </summary>
    [MessagePackObject(true)]
    public class Spectrum
    {
        public string Xlabel { get; set; }
        public List<double> X { get; set; }
        public string Ylabel { get; set; }
        public List<double> Y { get; set; }
    }

    /// <summary>
    /// The raw spectra of one request; their axes may differ until they are aligned.
    /// </summary>
    [MessagePackObject(true)]
    public class SpectrumBundle
    {
        public List<Spectrum> Spectra { get; set; } = new();
    }
}
