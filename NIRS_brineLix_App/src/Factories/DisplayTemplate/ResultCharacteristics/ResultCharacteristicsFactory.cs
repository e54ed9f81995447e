/*
 * Turns raw result characteristics into a typed ResultCharacteristics and reports which raw parts
 * were valid. The type text goes through the enum member parser; when parsing fails, the caller's
 * fallback type is used and the outcome marks the type as invalid. The chosen type fixes T, and
 * the format and unit are then set with a sample value of that type. A null input or a blank key
 * throws, while the type, format and unit checks each end up as a flag in the outcome.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Parsers.EnumMember;

namespace NIRS_brineLix_App.Factories.DisplayTemplate.ResultCharacteristics
{
    public class ResultCharacteristicsFactory : IResultCharacteristicsFactory
    {
        private readonly IEnumMemberParser _enumMemberParser;

        public ResultCharacteristicsFactory(IEnumMemberParser enumMemberParser)
        {
            _ = Preconditions.ThrowIfNull(enumMemberParser, nameof(enumMemberParser));

            _enumMemberParser = enumMemberParser;
        }

        public ResultCharacteristicsFactoryOutcome Get(RawResultCharacteristics rawResultCharacteristics, DataTypeIdentifier fallbackDataType)
        {
            _ = Preconditions.ThrowIfNull(rawResultCharacteristics, nameof(rawResultCharacteristics));
            _ = Preconditions.ThrowIfStringPropertyIsNullOrWhiteSpace(rawResultCharacteristics.Key, nameof(rawResultCharacteristics.Key), nameof(rawResultCharacteristics));

            // A failed parse does not stop the build; the fallback type is used and false is
            // carried into the outcome.
            bool isDataTypeValid = TryParseDataTypeIdentifier(rawResultCharacteristics.Type, out DataTypeIdentifier dataTypeIdentifier, fallbackDataType);

            switch (dataTypeIdentifier)
            {
                // Each case supplies a sample value of its type, such as 42 for Int or an empty
                // string for String, which the format and unit setters receive.
                case DataTypeIdentifier.Bool:
                    return CreateResultCharacteristics(rawResultCharacteristics, BoolType.Instance, true, isDataTypeValid);
                case DataTypeIdentifier.Float:
                    return CreateResultCharacteristics(rawResultCharacteristics, FloatType.Instance, 3.14, isDataTypeValid);
                case DataTypeIdentifier.Int:
                    return CreateResultCharacteristics(rawResultCharacteristics, IntType.Instance, 42, isDataTypeValid);
                case DataTypeIdentifier.String:
                    return CreateResultCharacteristics(rawResultCharacteristics, StringType.Instance, "", isDataTypeValid);
                // Reached only if the parsed or fallback value lies outside the enum's declared
                // members.
                default:
                    throw new InvalidOperationException($"{dataTypeIdentifier} is not a member of enum {nameof(DataTypeIdentifier)}");
            }
        }

        /// <summary>
        /// The out value is set on both paths, so the switch in Get always has a type to branch on.
        /// </summary>
        private bool TryParseDataTypeIdentifier([NotNullWhen(true)] string value, out DataTypeIdentifier dataTypeIdentifier, DataTypeIdentifier fallbackDataType)
        {
            if (_enumMemberParser.TryParseOrdinalIgnoreCase(value, out DataTypeIdentifier dataTypeIdentifierValue))
            {
                dataTypeIdentifier = dataTypeIdentifierValue;
                return true;
            }

            dataTypeIdentifier = fallbackDataType;
            return false;
        }

        private ResultCharacteristicsFactoryOutcome CreateResultCharacteristics<T>(RawResultCharacteristics rawResultCharacteristics, IDataType<T> dataType, T validationValue, bool isDataTypeValid)
        {
            ResultCharacteristics<T> resultCharacteristics = new ResultCharacteristics<T>(dataType, rawResultCharacteristics.Key, rawResultCharacteristics.DisplayName, rawResultCharacteristics.Separator);
            // Both setters run regardless of each other's result, so the outcome reports format
            // and unit validity separately.
            bool isValueFormatValid = resultCharacteristics.SetValueFormat(rawResultCharacteristics.Format, validationValue);
            bool isUnitValid = resultCharacteristics.SetUnit(rawResultCharacteristics.Unit, validationValue);

            return new ResultCharacteristicsFactoryOutcome(resultCharacteristics, isDataTypeValid, isValueFormatValid, isUnitValid);
        }
    }
}
