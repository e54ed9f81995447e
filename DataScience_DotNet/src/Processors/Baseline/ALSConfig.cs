/*
 * Defines an ALS coefficient pair built through a factory, and an ALS processor config whose
 * equality tolerates tiny floating-point differences in Lam and p.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Models;
using Newtonsoft.Json;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using static DataScience_DotNet.Helper.Numerical;
using MessagePack;

namespace DataScience_DotNet.Processors.Baseline
{
    public class ALSCoefficients
    {
        public int n { get; protected set; }
        public double Lambda { get; protected set; }

        /// <summary>
        /// Both setters are protected, so outside code sets n and Lambda only through this factory.
        /// </summary>
        public static ALSCoefficients Create(double Lambda, int n)
        {
            return new ALSCoefficients { n = n, Lambda = Lambda };
        }
    }


    [MessagePackObject(true)]
    public class ALSConfig : ProcessorConfig
    {
        public double Lam { get; init; }

        public double p { get; init; }

        public int Maxit { get; init; }
        /// <summary>
        /// Lam and p match within an absolute 1e-7, so 0.1 and 0.10000005 count as equal, while
        /// Maxit must match exactly.
        /// </summary>
        public bool Equals(ALSConfig other)
        {
            if (other == null) return false;
            return (
                IsCloseAbsolute(this.Lam, other.Lam, absoluteTolerance: 1e-07) &&
                IsCloseAbsolute(this.p, other.p, absoluteTolerance: 1e-07) &&
                this.Maxit == other.Maxit
                );

        }
        /// <summary>
        /// Null or a config of another type gives false; otherwise the typed overload decides.
        /// </summary>
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            var y = other as ALSConfig;
            return y != null && Equals(y);
        }
    }
}
