/*
 * Display template data types serialized under their EnumMember names, for example Int as
 * "integer" and Bool as "boolean".
 */
using System.Runtime.Serialization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.DataTypes
{
    [DataContract]
    public enum DataTypeIdentifier
    {
        [EnumMember(Value = "boolean")]
        Bool,

        [EnumMember(Value = "float")]
        Float,

        [EnumMember(Value = "integer")]
        Int,

        [EnumMember(Value = "string")]
        String,
    }
}
