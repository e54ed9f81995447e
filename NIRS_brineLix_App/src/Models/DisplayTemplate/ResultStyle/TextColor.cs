/*
 * Text color shades around Normal at zero, with Lighter at -1 and Darker at 1.
 */
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    [DataContract]
    public enum TextColor
    {
        [EnumMember(Value = "lighter")]
        Lighter = -1,

        [EnumMember(Value = "normal")]
        Normal,

        [EnumMember(Value = "darker")]
        Darker
    }
}
