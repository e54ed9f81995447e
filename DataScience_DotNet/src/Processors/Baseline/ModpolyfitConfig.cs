using DataScience_DotNet.Helper;
using MathNet.Numerics.LinearAlgebra;
using MessagePack;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace DataScience_DotNet.Processors.Baseline
{
    /// <summary>
    /// Keyed by property name.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class ModpolyfitConfig : ProcessorConfig
    {
        /// <summary>
        /// Degree of polynomial.
        /// </summary>
        public int Degree { get; set; }
        /// <summary>
        /// Gradient for convergence.
        /// </summary>
        public double Gradient { get; set; }
        /// <summary>
        /// This argument specifies the number of repetitions to perform.
        /// </summary>
        public int Repetitions { get; set; }

        /// <summary>
        /// Compare equality with other configuration.
        /// </summary>
        /// <param name="other">Other config.</param>
        /// <returns>If config equals.</returns>
        public bool Equals(ModpolyfitConfig other)
        {
            // A null argument gives false instead of throwing.
            if (other == null)
            {
                return false;
            }

            // Degree and Repetitions must match exactly. Gradient only needs to be within an
            // absolute tolerance.
            return
                Degree == other.Degree
                && Numerical.IsCloseAbsolute(Gradient, other.Gradient)
                && Repetitions == other.Repetitions;
        }

        /// <summary>
        /// Compare equality with other processor configuration.
        /// </summary>
        /// <param name="other">Other config.</param>
        /// <returns>If config equals.</returns>
        public override bool Equals(ProcessorConfig other)
        {
            // Any config of another type is never equal.
            if (other == null)
            {
                return false;
            }
            else if (other is ModpolyfitConfig cnv)
            {
                return Equals(cnv);
            }
            return false;
        }
    }
}
