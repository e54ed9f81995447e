/*
 * Holds and checks the settings for a derivative processor: an odd window length, a derivative
 * order from 1 to 4 and an optional step Delta. It also compares two such configs field by field,
 * with Delta matched to an absolute tolerance.
 */
using System;
using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Convolve;

namespace DataScience_DotNet.Processors.Derivatives
{
    [MessagePackObject(true)]
    public class NorrisConfig
        : ProcessorConfig
    {
        public int WindowLength { get; init; }
        public int Deriv { get; init; }
        public double? Delta { get; init; }

        public override void Validate()
        {
            // Even lengths and anything below 1 are rejected. A negative odd length such as -3
            // gives -3 % 2 == -1, so only the second test catches it.
            if (WindowLength % 2 == 0 || WindowLength < 1)
            {
                throw new ArgumentException(
                    "NorrisConfig.WindowLength  must be odd and >= 1.");
            }
            if (Deriv < 1 || Deriv > 4)
            {
                throw new ArgumentException("NorrisConfig.Deriv Order of derivative should be between 1 and 4");
            }
        }
        public bool Equals(NorrisConfig other)
        {
            if (other == null)
                return false;
            // A null Delta on this side leaves Delta out of the comparison entirely, whatever the
            // other config holds.
            if (Delta == null)
            {
                return WindowLength == other.WindowLength && Deriv == other.Deriv;
            }
            if (WindowLength == other.WindowLength && Deriv == other.Deriv)
            {
                return other.Delta.HasValue &&
                    Numerical.IsCloseAbsolute(Delta.Value, other.Delta.Value, 1e-7);
            }
            return false;
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }

            return other is NorrisConfig typed &&
                Equals(typed);
        }
    }
}
