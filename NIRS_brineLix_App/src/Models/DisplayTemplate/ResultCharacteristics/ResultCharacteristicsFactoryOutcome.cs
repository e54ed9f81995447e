/*
 * Bundles a created characteristics object with three flags: whether the data type was valid,
 * whether the value format was set and whether the unit was set. The flags are stored exactly as
 * passed; only the characteristics object must be non-null.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics
{
    public class ResultCharacteristicsFactoryOutcome
    {
        public ResultCharacteristicsFactoryOutcome(IResultCharacteristics resultCharacteristics, bool isValidDataType, bool isValueFormatSet,
            bool isUnitSet)
        {
            Preconditions.ThrowIfNull(resultCharacteristics, nameof(resultCharacteristics));

            ResultCharacteristics = resultCharacteristics;
            IsValidDataType = isValidDataType;
            IsValueFormatSet = isValueFormatSet;
            IsUnitSet = isUnitSet;
        }

        public IResultCharacteristics ResultCharacteristics { get; }

        public bool IsValidDataType { get; }

        public bool IsValueFormatSet { get; }

        public bool IsUnitSet { get; }
    }
}
