/*
 * Resamples spectra onto a new frequency grid and switches their spectral and frequency units.
 * Rebin builds its target grid in Setup. It then integrates each row over bins around the source
 * points and reads that integral back over bins around the target points, preserving area under
 * the curve. The To... wrappers create a converter in Setup and call it only when the input is in
 * the opposite unit; otherwise they return the input as it is. WavenumberToWavelength performs the
 * frequency conversion in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DataScience_DotNet;
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using MathNet.Numerics.Differentiation;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Single;
using MessagePack;
using Newtonsoft.Json;

namespace DataScience_DotNet.Processors.Spectral
{
    public class Rebin : Transformer<RebinConfig, Rebin>
    {
        private Vector<double> _TargetFreq;

        private double XMin => _Config.XMin;

        private double XMax => _Config.XMax;

        private double? Step => _Config.Step;

        private int? N => _Config.N;

        public Rebin()
        {
        }
        public Rebin(RebinConfig config) : base(config)
        {
        }

        protected override void Setup()
        {
            // Without N the grid steps from XMin towards XMax by Step (zero when unset); with N it
            // has N evenly spaced points, with the final argument passed as true.
            if (!N.HasValue == true)
            {
                _TargetFreq = MathNetExtensions.Arange(XMin, XMax, Step.GetValueOrDefault());
            }
            else
            {
                _TargetFreq = MathNetExtensions.Linspace(XMin, XMax, N.GetValueOrDefault(), true);
            }
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Only the first two frequencies decide the order; a descending axis calls Flip on the
            // input's own Freq and X so that the interpolation below sees ascending values.
            if (spectra.Freq[0] > spectra.Freq[1])
            {
                spectra.Freq.Flip();
                spectra.X.Flip();
            }
            Matrix<double> rebinnedX = Matrix<double>.Build.Dense(spectra.X.RowCount, _TargetFreq.Count());
            Vector<double> targetBoundaries = getTargetBoundaries(_TargetFreq);
            // The target bin widths turn each integrated bin back into an average intensity.
            Vector<double> dTarget = targetBoundaries.Diff();
            foreach (var (i, x) in spectra.X.EnumerateRowsIndexed())
            {
                var newIntensities = Inner_rebin(x, spectra.Freq, targetBoundaries);
                rebinnedX.SetRow(i, newIntensities.PointwiseDivide(dTarget));
            }
            return (AlignedSpectra)Transformed(spectra).WithUpdatedFreq(_TargetFreq).WithUpdatedX(rebinnedX);
        }

        private Vector<double> getTargetBoundaries(Vector<double> target)
        {
            // A linear spline from index to frequency, evaluated at the half-integer positions
            // -0.5 to n-0.5, gives n+1 edges midway between neighbours, extended half a step past
            // each end; e.g. 10, 20, 30 gives edges 5, 15, 25, 35.
            var spline = LinearSpline.Interpolate(MathNetExtensions.Arange(0, target.Count(), 1), target);
            var tmp = MathNetExtensions.Arange(-0.5, target.Count(), 1);
            var targetBoundaries = Vector<double>.Build.Dense(target.Count() + 1);
            // Each iteration writes only its own index, so the parallel loop has no overlapping
            // writes.
            Parallel.For(0, targetBoundaries.Count(), (i) =>
            {
                targetBoundaries[i] = spline.Interpolate(tmp[i]);
            });
            return targetBoundaries;
        }

        private Vector<double> Inner_rebin(Vector<double> vec, Vector<double> freqs, Vector<double> bounds)
        {
            // Source bin edges t and widths dX are built the same way as the target edges.
            var tmp = MathNetExtensions.Arange(-0.5, vec.Count, 1);
            var cumsumSource = vec;
            var spline = LinearSpline.Interpolate(MathNetExtensions.Arange(0, freqs.Count(), 1), freqs);
            Vector<double> t = Vector<double>.Build.Dense(freqs.Count() + 1);
            Vector<double> dX = Vector<double>.Build.Dense(freqs.Count());
            for (int i = 0; i < t.Count(); i++)
            {
                t[i] = spline.Interpolate(tmp[i]);
                if (i > 0)
                {
                    dX[i - 1] = t[i] - t[i - 1];
                }
            }
            // Intensity times width per bin, summed cumulatively with a leading zero, gives the
            // integral up to each source edge t[k].
            var cs = cumsumSource.PointwiseMultiply(dX).Cumsum();
            cs = MathNetExtensions.Stack(Vector<double>.Build.Dense(1), cs);
            // Interpolating the integral linearly lets a target edge fall inside a source bin.
            // Intensity 2 over unit-width source bins gives 0, 2, 4, 6 at the edges. A target bin
            // of width 2 therefore gets 4, which Transform divides back to 2.
            var cumsum = LinearSpline.Interpolate(t, cs);
            // Dropping the first edge gives the upper edges and dropping the last gives the lower
            // edges, one pair per target bin.
            var tmp1 = bounds.RemoveElement(0);
            var tmp2 = bounds.RemoveElement(bounds.Count() - 1);
            var results = Vector<double>.Build.Dense(tmp1.Count());
            for (int i = 0; i < tmp1.Count(); i++)
            {
                results[i] = (cumsum.Interpolate(tmp1[i]) - cumsum.Interpolate(tmp2[i]));
            }
            return results;
        }
    }

    public class ToAbsorbance : Transformer<NoConfig, ToAbsorbance>
    {
        private AbsorbanceToReflectance converter;

        public ToAbsorbance()
        {
            _Config = new NoConfig();
        }

        public ToAbsorbance(NoConfig config) : base(config)
        {
        }

        protected override void Setup()
        {
            // The converter is built with Reverse set, and Transform only hands it reflectance
            // input.
            converter = new AbsorbanceToReflectance(new AbsorbanceToReflectanceConfig { Reverse = true });
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Input in any unit other than reflectance is returned unchanged as the same object.
            if (spectra.SpecUnit == SpectralUnit.Reflectance)
            {
                return converter.Transform(spectra);
            }
            return spectra;
        }
    }

    public class ToReflectance : Transformer<NoConfig, ToReflectance>
    {
        private AbsorbanceToReflectance converter;

        public ToReflectance()
        {
            _Config = new NoConfig();
        }

        public ToReflectance(NoConfig config) : base(config)
        {
        }

        protected override void Setup()
        {
            converter = new AbsorbanceToReflectance(new AbsorbanceToReflectanceConfig { Reverse = false });
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Only absorbance input is converted; anything else is returned as the same object.
            if (spectra.SpecUnit == SpectralUnit.Absorbance)
            {
                return converter.Transform(spectra);
            }
            return spectra;
        }
    }

    public class ToWavelength : Transformer<NoConfig, ToWavelength>
    {
        private WavenumberToWavelength converter;

        public ToWavelength()
        {
            _Config = new NoConfig();
        }

        public ToWavelength(NoConfig config) : base(config)
        {
        }

        protected override void Setup()
        {
            converter = new WavenumberToWavelength();
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Only wavenumber input is converted; other inputs pass through unchanged.
            if (spectra.FreqUnit == FrequencyUnit.Wavenumber)
            {
                return converter.Transform(spectra);
            }
            return spectra;
        }
    }

    public class ToWavenumber : Transformer<NoConfig, ToWavenumber>
    {
        private WavenumberToWavelength converter;

        public ToWavenumber()
        {
            _Config = new NoConfig();
        }

        public ToWavenumber(NoConfig config) : base(config)
        {
        }

        protected override void Setup()
        {
            converter = new WavenumberToWavelength();
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // Only wavelength input is converted; other inputs pass through unchanged.
            if (spectra.FreqUnit == FrequencyUnit.Wavelength)
            {
                return converter.Transform(spectra);
            }
            return spectra;
        }
    }
    public class WavenumberToWavelength : Transformer<NoConfig, WavenumberToWavelength>
    {
        public WavenumberToWavelength() : base()
        {
            _Config = new NoConfig();
        }
        public WavenumberToWavelength(NoConfig config) : base(config)
        {
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            // The element-wise 1e7 / f is its own inverse, so the same step converts either way:
            // 2000 becomes 5000 and 5000 becomes 2000; a zero frequency gives infinity.
            var tmp = 1e7 / spectra.Freq;
            // Wavelength becomes Wavenumber, and any other unit is labelled Wavelength.
            var unit = spectra.FreqUnit == FrequencyUnit.Wavelength ? FrequencyUnit.Wavenumber : FrequencyUnit.Wavelength;
            return (AlignedSpectra)Transformed(spectra).WithUpdatedFreq(tmp).WithUpdatedFrequencyUnit(unit);
        }
    }

}
