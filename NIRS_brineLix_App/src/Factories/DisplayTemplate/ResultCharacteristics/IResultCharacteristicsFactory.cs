/*
 * Turns raw result characteristics into a ResultCharacteristicsFactoryOutcome, not a bare
 * IResultCharacteristics, and takes a fallback data type identifier alongside the raw input.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics;

namespace NIRS_brineLix_App.Factories.DisplayTemplate.ResultCharacteristics
{
    public interface IResultCharacteristicsFactory
    {
        ResultCharacteristicsFactoryOutcome Get(
            RawResultCharacteristics rawResultCharacteristics,
            DataTypeIdentifier fallbackDataType
        );
    }
}
