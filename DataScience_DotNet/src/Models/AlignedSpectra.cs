using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Models
{
    /// <summary>
    /// Spectra on one common axis: X holds one row per spectrum, one column per entry of Freq. X is
    /// the live matrix, so in-place changes to it are seen by every holder.
    /// </summary>
    public class AlignedSpectra
    {
        private static readonly Dictionary<FrequencyUnit, string> FreqLabels = new()
        {
            { FrequencyUnit.Wavenumber, "Wavenumber [cm^-1]" },
            { FrequencyUnit.Wavelength, "Wavelength [nm]" }
        };

        private static readonly Dictionary<SpectralUnit, string> SpecLabels = new()
        {
            { SpectralUnit.Absorbance, "-log(R)" },
            { SpectralUnit.Reflectance, "R" },
            { SpectralUnit.AU, "AU" }
        };

        public Matrix<double> X { get; }
        public Vector<double> Freq { get; }
        public FrequencyUnit FreqUnit { get; }
        public SpectralUnit SpecUnit { get; }
        public int NumSpectra => X.RowCount;

        public AlignedSpectra(Matrix<double> X, Vector<double> freq, FrequencyUnit freqUnit, SpectralUnit specUnit)
        {
            this.X = X;
            Freq = freq;
            FreqUnit = freqUnit;
            SpecUnit = specUnit;
        }

        /// <summary>
        /// The first spectrum gives the axis and the units; a spectrum on another axis is linearly
        /// interpolated onto it. With overwriteBundle the bundle's spectra take the aligned values.
        /// </summary>
        public AlignedSpectra(SpectrumBundle bundle, bool overwriteBundle)
        {
            var first = bundle.Spectra[0];
            Freq = Vector<double>.Build.DenseOfEnumerable(first.X);
            FreqUnit = first.Xlabel != null && first.Xlabel.StartsWith("Wavelength") ? FrequencyUnit.Wavelength : FrequencyUnit.Wavenumber;
            SpecUnit = first.Ylabel == null ? SpectralUnit.AU
                : first.Ylabel.StartsWith("-log") || first.Ylabel.StartsWith("Absorbance") ? SpectralUnit.Absorbance
                : first.Ylabel == "R" || first.Ylabel == "T" ? SpectralUnit.Reflectance : SpectralUnit.AU;
            X = Matrix<double>.Build.DenseOfRowVectors(bundle.Spectra.Select(s => s.X.SequenceEqual(first.X)
                ? Vector<double>.Build.DenseOfEnumerable(s.Y)
                : Freq.Map(LinearSpline.Interpolate(s.X, s.Y).Interpolate)));
            if (!overwriteBundle)
                return;
            foreach (var (i, spectrum) in bundle.Spectra.Select((s, i) => (i, s)))
            {
                spectrum.X = Freq.ToList();
                spectrum.Y = X.Row(i).ToList();
            }
        }

        public SpectrumBundle ToBundle() => new()
        {
            Spectra = X.EnumerateRows().Select(row => new Spectrum
            {
                Xlabel = FreqLabels[FreqUnit], X = Freq.ToList(), Ylabel = SpecLabels[SpecUnit], Y = row.ToList()
            }).ToList()
        };

        public static explicit operator FeatureMatrix(AlignedSpectra spectra) => new() { X = spectra.X };
    }
}
