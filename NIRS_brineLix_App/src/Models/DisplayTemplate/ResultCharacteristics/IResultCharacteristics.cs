/*
 * Display description of a result: its data type, name, format and separator, plus FormatValue for
 * raw strings.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics
{
    public interface IResultCharacteristics
    {
        DataTypeIdentifier DataTypeIdentifier { get; }

        string DisplayName { get; }

        string Format { get; }
        
        string Separator { get; }

        string FormatValue(string value);
    }
}
