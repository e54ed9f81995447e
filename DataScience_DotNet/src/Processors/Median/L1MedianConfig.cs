/*
 * Holds the single eps setting for the median processor and compares two such configs, treating
 * them as equal when their eps values are close within an absolute tolerance.
 */
namespace DataScience_DotNet.Processors.Median
{
    using DataScience_DotNet.Helper;
    using DataScience_DotNet.Models;
    using MathNet.Numerics.LinearAlgebra;
    using MathNet.Numerics.Statistics;
    using MessagePack;

    [MessagePackObject(true)]
    public class L1MedianConfig : ProcessorConfig
    {
        public double eps { get; init; }
        public bool Equals(L1MedianConfig other)
        {
            if (other == null)
            {
                return false;
            }
            return eps.IsCloseAbsolute(other.eps);
        }
        public override bool Equals(ProcessorConfig other)
        {
            if (other == null)
            {
                return false;
            }
            // A config of any other type is unequal, so a type mismatch never reaches the eps
            // comparison.
            return other is L1MedianConfig config && Equals(config);
        }
    }
}
