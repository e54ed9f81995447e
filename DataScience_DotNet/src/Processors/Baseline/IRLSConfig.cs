using MessagePack;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using DataScience_DotNet.Helper;

namespace DataScience_DotNet.Processors.Baseline
{
    /// <summary>
    /// Keyed by property name, which suits the init-only properties.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class IRLSConfig : ProcessorConfig
    {
        /// <summary>
        /// Smoothness parameter 1 (usually 0 &lt;= lam1 &lt;= 8).
        /// </summary>
        public double Lam1 { get; init; }

        /// <summary>
        /// Smoothness parameter 2 (usually 0 &lt;= lam2 &lt;= 8).
        /// </summary>
        public double Lam2 { get; init; }

        /// <summary>
        /// Maximum number of iterations.
        /// </summary>
        public int Maxit { get; init; }

        /// <summary>
        /// Weighting parameter (usually 0.0 &lt;= wi &lt;= 0.1).
        /// </summary>
        public double Wi { get; init; }

        /// <summary>
        /// Compare equality with other configuration.
        /// </summary>
        /// <param name="other">Other config.</param>
        /// <returns>If config equals.</returns>
        public bool Equals(IRLSConfig other)
        {
            // A null argument gives false instead of throwing.
            if (other == null)
            {
                return false;
            }

            // The doubles are compared with an absolute tolerance, so configs that differ only by
            // rounding count as equal. Maxit must match exactly.
            return Numerical.IsCloseAbsolute(Lam1, other.Lam1)
                && Numerical.IsCloseAbsolute(Lam2, other.Lam2)
                && Maxit == other.Maxit
                && Numerical.IsCloseAbsolute(Wi, other.Wi);
        }

        /// <summary>
        /// Compare equality with other processor configuration.
        /// </summary>
        /// <param name="other">Other config.</param>
        /// <returns>If config equals.</returns>
        public override bool Equals(ProcessorConfig other)
        {
            // Any config of another type is never equal, even if its values would match.
            if (other == null)
            {
                return false;
            }
            else if (other is IRLSConfig cnv)
            {
                return Equals(cnv);
            }

            return false;
        }
    }
}
