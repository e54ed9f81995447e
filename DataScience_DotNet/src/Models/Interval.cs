using DataScience_DotNet.Helper;
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Models
{
    /// <summary>
    /// A range of predictions; Type tells which bounds belong to it.
    /// </summary>
    public class Interval : IInterval, System.IEquatable<Interval>
    {
        public double LowerBound { get; set; }

        public double UpperBound { get; set; }

        public IntervalType Type { get; init; }

        public bool Contains(double value) => Type switch
        {
            IntervalType.Closed => LowerBound <= value && value <= UpperBound,
            IntervalType.LeftClosed => LowerBound <= value && value < UpperBound,
            IntervalType.RightClosed => LowerBound < value && value <= UpperBound,
            _ => LowerBound < value && value < UpperBound
        };

        public bool Equals(IInterval other) => other != null && Type == other.Type
            && Numerical.IsCloseAbsolute(LowerBound, other.LowerBound) && Numerical.IsCloseAbsolute(UpperBound, other.UpperBound);

        public bool Equals(Interval other) => Equals((IInterval)other);
    }
}
