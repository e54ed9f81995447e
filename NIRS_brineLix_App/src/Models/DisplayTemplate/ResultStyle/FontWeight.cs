/*
 * Two font weights serialized as "normal" and "bold"; Normal is the default.
 */
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    [DataContract]
    public enum FontWeight
    {
        [EnumMember(Value = "normal")]
        Normal,

        [EnumMember(Value = "bold")]
        Bold
    }
}
