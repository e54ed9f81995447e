using System;

namespace NIRS_brineLix_Mobile.Models.Spectrum
{
    /// <summary>
    /// How the abscissa of a spectrum plot is labelled and scaled; spectra carry wavelengths in nm.
    /// </summary>
    public class AbscissaInfo
    {
        public static AbscissaInfo Wavelength { get; } = new AbscissaInfo("Wavelength", "nm", true, nm => nm);

        /// <summary>
        /// Wavenumber in cm⁻¹ (10^7 / nm), drawn with the larger values on the left.
        /// </summary>
        public static AbscissaInfo Wavenumber { get; } = new AbscissaInfo("Wavenumber", "cm⁻¹", false, nm => 1e7 / nm);

        private readonly Func<double, double> _fromWavelength;

        private AbscissaInfo(string titel, string unit, bool ascending, Func<double, double> fromWavelength)
        {
            Titel = titel;
            Unit = unit;
            Ascending = ascending;
            _fromWavelength = fromWavelength;
        }

        public string Titel { get; }

        public string Unit { get; }

        public bool Ascending { get; }

        public double FromWavelength(double wavelength) => _fromWavelength(wavelength);
    }
}
