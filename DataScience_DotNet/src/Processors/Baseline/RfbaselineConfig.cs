using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DataScience_DotNet.Processors.Baseline
{
    /// <summary>
    /// Configuration options for the Rfbaseline processor.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class RfbaselineConfig : ProcessorConfig
    {
        /// <summary>
        /// Span, B and NoXP are compared with relative tolerance, and Maxit element by element.
        /// </summary>
        public double Span { get; set; }
        public int[] Maxit { get; set; }
        public double B { get; set; }
        public double? NoXP { get; set; }
        public Vector<double> Weight { get; set; }

        /// <summary>
        /// Additional validation
        /// </summary>
        public override void Validate()
        {
            // Maxit in rfbaseline has a value and iteration
            if (Maxit.Count() != 2)
            {
                // This throws for any length other than 2. A null Maxit fails here before reaching
                // the count check.
                throw new ArgumentException("Invalid Maxit parameter. Need length 2.");
            }
        }

        /// <summary>
        /// Compare equality with other RfbaselineConfig.
        /// </summary>
        /// <param name="other">Other RfbaselineConfig.</param>
        /// <returns></returns>
        public bool Equals(RfbaselineConfig other)
        {
            if (other == null)
            {
                return false;
            }
            // Handle nullables cleanly
            else
            {
                // Two NoXP values are equal when both are null, or both are set and close. One
                // null and one set is never equal.
                var NoXPEquals = this.NoXP.HasValue && other.NoXP.HasValue
                                    ? Numerical.IsClose(Convert.ToDouble(this.NoXP), Convert.ToDouble(other.NoXP))
                                    : !this.NoXP.HasValue && !other.NoXP.HasValue;
                // Null not equal to vector
                var VecEquals = (this.Weight, other.Weight) switch
                {
                    (null, null) => true,
                    (null, Vector<double>) => false,
                    (Vector<double>, null) => false,
                    (Vector<double>, Vector<double>) => this.Weight.AllClose(other.Weight)
                };
                // Maxit is compared by SequenceEqual, which fails if either side is null.
                return Numerical.IsClose(this.Span, other.Span)
                    && this.Maxit.SequenceEqual(other.Maxit)
                    && Numerical.IsClose(this.B, other.B)
                    && NoXPEquals
                    && VecEquals;
            }
        }

        /// <summary>
        /// Compare equality with other Rfbaseline configuration.
        /// </summary>
        /// <param name="other">Other config.</param>
        /// <returns>If config equals.</returns>
        public override bool Equals(ProcessorConfig other)
        {
            // Only another RfbaselineConfig can compare equal.
            if (other == null)
            {
                return false;
            }
            else if (other is RfbaselineConfig cnv)
            {
                return Equals(cnv);
            }
            return false;
        }
    }
}
