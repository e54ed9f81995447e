/*
 * Resamples every spectrum onto a regular frequency grid that starts at XMin and advances by Step.
 * Setup builds the grid once from the config and stores it in _Target. Transform then fits a cubic
 * spline to each row against the old frequencies and evaluates it at every grid point. It replaces
 * both the intensity matrix and the frequency vector, so Setup must run before Transform. Config
 * equality compares XMin, XMax and Step within an absolute tolerance of 1e-7.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Abstract;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DataScience_DotNet.Processors.Spectral
{
    [MessagePackObject(true)]
    public class InterpolateConfig : ProcessorConfig
    {
        public double XMin { get; set; }
        public double XMax { get; set; }
        public double Step { get; set; }

        public bool Equals(InterpolateConfig other)
        {
            if (other == null)
                return false;

            return Helper.Numerical.IsCloseAbsolute(this.XMin, other.XMin, 1.0E-7)
                && Helper.Numerical.IsCloseAbsolute(this.XMax, other.XMax, 1.0E-7)
                && Helper.Numerical.IsCloseAbsolute(this.Step, other.Step, 1.0E-7);
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            var o = other as InterpolateConfig;

            return o == null ? false : this.Equals(o);
        }
    }

    public class Interpolate : Transformer<InterpolateConfig, Interpolate>
    {
        public Interpolate() : base() { }

        public Interpolate(InterpolateConfig config) : base(config) { }


        /// <summary>
        /// Holds the resampling grid; it stays null until Setup runs, and Target exposes it
        /// read-only.
        /// </summary>
        protected List<double> _Target { get; set; }
        private double XMin => _Config.XMin;
        private double XMax => _Config.XMax;
        private double Step => _Config.Step;

        /// <summary>
        /// MessagePack leaves this derived grid out of serialization, since Setup can rebuild it
        /// from the config.
        /// </summary>
        [IgnoreMember]
        public List<double> Target => _Target;

        protected override void Setup()
        {
            // The cast truncates toward zero, so XMin 0, XMax 9, Step 2 gives size 4.
            int size = (int)((XMax - XMin) / Step);
            // When the span is a whole multiple of Step, stop moves one step past XMax. For
            // example, 0 to 10 with Step 2 gives size 5 and stop 12, while 0 to 9 with Step 2
            // keeps stop at 9.
            double stop = XMax - XMin <= size * Step ? XMax + Step : XMax;

            _Target = MathNetExtensions.Arange(XMin, stop, Step).ToArray().ToList();
        }

        public override AlignedSpectra Transform(AlignedSpectra spectra)
        {
            var X = spectra.X;
            var freq = spectra.Freq;
            // The output has the same number of rows as the input and one column per grid point.
            var XNew = Matrix<double>.Build.Dense(X.RowCount, Target.Count);
            Parallel.For(0, X.RowCount, new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, i =>
            {
                // Each row gets its own spline and writes only row i, so the parallel iterations
                // share nothing but read-only inputs.
                XNew.SetRow(i, Transform(freq, X.Row(i)));
            });

            // The grid becomes the new frequency axis, matching the columns of XNew.
            var _freq = Vector<double>.Build.DenseOfEnumerable(Target);

            return (AlignedSpectra)Transformed(spectra).WithUpdatedFreq(_freq).WithUpdatedX(XNew);
        }

        private double[] Transform(Vector<double> x, Vector<double> y)
        {
            // The original frequencies are the x-values and this row's intensities are the
            // y-values.
            var spline = MathNet.Numerics.Interpolate.CubicSpline(x, y);
            return Target.Select(f => spline.Interpolate(f)).ToArray();
        }
    }
}
