/*
 * Background colors serialized as lowercase, hyphenated names, for example PrimaryLighter as
 * "primary-lighter". Normal comes first and is zero, so it is the default value. Primary, Accent
 * and Warn each have lighter and darker variants.
 */
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    [DataContract]
    public enum BackgroundColor
    {
        [EnumMember(Value = "normal")]
        Normal,
        
        [EnumMember(Value = "primary")]
        Primary,

        [EnumMember(Value = "primary-lighter")]
        PrimaryLighter,

        [EnumMember(Value = "primary-darker")]
        PrimaryDarker,

        [EnumMember(Value = "accent")]
        Accent,

        [EnumMember(Value = "accent-lighter")]
        AccentLighter,

        [EnumMember(Value = "accent-darker")]
        AccentDarker,

        [EnumMember(Value = "warn")]
        Warn,

        [EnumMember(Value = "warn-lighter")]
        WarnLighter,

        [EnumMember(Value = "warn-darker")]
        WarnDarker
    }
}
