/*
 * Font size steps around Normal, which is zero: XS is -2 and XL is 2, so numeric order follows
 * size.
 */
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    [DataContract]
    public enum FontSize
    {
        [EnumMember(Value = "xs")]
        XS = -2,

        [EnumMember(Value = "sm")]
        SM = -1,

        [EnumMember(Value = "normal")]
        Normal,

        [EnumMember(Value = "lg")]
        LG = 1,

        [EnumMember(Value = "xl")]
        XL = 2
    }
}
