using System.Linq;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_Mobile.Models.Spectrum;
using OxyPlot;
using OxyPlot.Series;

namespace NIRS_brineLix_Mobile.Plots.Spectra
{
    /// <summary>
    /// One spectrum as a line over the abscissa the info names.
    /// </summary>
    public class SpectrumLine : LineSeries
    {
        public SpectrumLine(ProcessedSpectrum spectrum, AbscissaInfo abscissaInfo)
        {
            XAxisKey = SpectrumAbscissa.Identifier;
            YAxisKey = SpectrumOrdinate.Identifier;
            StrokeThickness = 1;
            if (spectrum?.X != null && spectrum.Y != null)
                Points.AddRange(spectrum.X.Zip(spectrum.Y, (x, y) => new DataPoint(abscissaInfo.FromWavelength(x), y)));
        }
    }
}
