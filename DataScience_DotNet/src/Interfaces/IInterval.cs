/*
 * Interval with settable lower and upper bounds, a boundary type fixed at initialization, a
 * membership test and equality. Newtonsoft.Json serializes the boundary type as a string through
 * StringEnumConverter, and the enum members carry EnumMember names such as "leftClosed".
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
namespace DataScience_DotNet.Interfaces
{
    [JsonConverter(typeof(StringEnumConverter), typeof(SnakeCaseNamingStrategy))]
    public enum IntervalType
    {
        [EnumMember(Value="open")]
        Open,

        [EnumMember(Value="closed")]
        Closed,

        [EnumMember(Value="leftClosed")]
        LeftClosed,

        [EnumMember(Value="rightClosed")]
        RightClosed,
    }

    public interface IInterval : IEquatable<IInterval>
    {
        double LowerBound { get; set; }

        double UpperBound { get; set; }

        IntervalType Type { get; init; }

        bool Contains(double value);
    }
}
