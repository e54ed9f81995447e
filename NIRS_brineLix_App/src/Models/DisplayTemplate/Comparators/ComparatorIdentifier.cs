/*
 * Comparison operators serialized as two-letter codes through EnumMember, for example
 * GreaterOrEqual as "ge". Numeric values follow declaration order, with EqualTo at zero.
 */
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Comparators
{
    [DataContract]
    public enum ComparatorIdentifier
    {
        [EnumMember(Value = "eq")]
        EqualTo,

        [EnumMember(Value = "ge")]
        GreaterOrEqual,

        [EnumMember(Value = "gt")]
        GreaterThan,

        [EnumMember(Value = "le")]
        LessOrEqual,

        [EnumMember(Value = "lt")]
        LessThan,

        [EnumMember(Value = "ne")]
        NotEqualTo
    }
}
