/*
 * Holds the settings for a spectral step: a range from XMin to XMax, plus an optional Step and an
 * optional count N. The properties are init-only, so a config cannot change after construction.
 * Equality compares the bounds within an absolute tolerance of 1e-7, and Validate requires at
 * least one of Step or N.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Abstract;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.Interpolation;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.Optimization;
using MessagePack;
using System;

namespace DataScience_DotNet.Processors.Spectral
{
    [MessagePackObject(true)]
    public class RebinConfig : ProcessorConfig
    {
        public double XMin { get; init; }
        public double XMax { get; init; }
        public double? Step { get; init; }
        public int? N { get; init; }

        public bool Equals(RebinConfig other)
        {
            if (other == null)
                return false;

            return Helper.Numerical.IsCloseAbsolute(this.XMin, other.XMin, 1.0E-7)
                && Helper.Numerical.IsCloseAbsolute(this.XMax, other.XMax, 1.0E-7)
                && (Step.HasValue && other.Step.HasValue ? Helper.Numerical.IsCloseAbsolute(Step.Value, other.Step.Value, 1.0E-7) : Step == other.Step)
                && N == other.N;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
                return false;

            var o = other as RebinConfig;

            return o == null ? false : this.Equals(o);
        }

        public override void Validate()
        {
            // Setting both Step and N passes this check; only the case where neither is set is
            // rejected.
            if (Step == null && N == null)
            {
                throw new ArgumentNullException("Step or N must be set. Both null values are not allowed");
            }
        }
    }
}
