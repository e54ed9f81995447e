/*
 * Resamples a spectrum in place: it checks that the raw X values span the requested range, fits a
 * cubic spline through the raw points with Math.NET, and replaces X and Y with spline values on an
 * evenly spaced grid.
 */
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public static class SpectraInterpolator
    {
        public static void Interp(Spectrum spectrum, InterpolationSettings settings)
        {
            Interp(spectrum, settings.InterpStartWaveNumber, settings.InterpEndWaveNumber, settings.InterpResolution);
        }

        private static void Interp(Spectrum spectrum, double interpStartWaveNumber, double interpEndWaveNumber, double interpResolution)
        {
            var x_orig = spectrum.X.Select(i => (double) i).ToList();
            var y_orig = spectrum.Y.Select(i => (double) i).ToList();

            // There is no extrapolation: the raw data must cover both start and end, and an empty
            // X list already fails at Min().
            if (x_orig.Min() > interpStartWaveNumber)
            {
                throw new MeasurementAdapterException("FRA9011_InterpolationMinBoundaryFail",
                    interpStartWaveNumber, x_orig.Min(), x_orig.Max());
            }
            if (x_orig.Max() < interpEndWaveNumber)
            {
                throw new MeasurementAdapterException("FRA9012_InterpolationMaxBoundaryFail",
                    interpEndWaveNumber, x_orig.Min(), x_orig.Max());
            }

            // Generate cubic spline interpolation curve
            var cs = Interpolate.CubicSpline(x_orig, y_orig);

            var xvalues = new List<float>();
            var yvalues = new List<float>();

            // The end is included only when it lands on a step; for example, 5900 plus 588 steps
            // of 8 hits 10604 exactly.
            for (double x = interpStartWaveNumber; x <= interpEndWaveNumber; x += interpResolution)
            {
                xvalues.Add((float) x);
                yvalues.Add((float) cs.Interpolate(x));
            }

            // The old lists are cleared and refilled instead of replaced, so existing references
            // to spectrum.X and spectrum.Y see the new values.
            spectrum.X.Clear();
            spectrum.Y.Clear();
            spectrum.X.AddRange(xvalues);
            spectrum.Y.AddRange(yvalues);
        }
    }
}
