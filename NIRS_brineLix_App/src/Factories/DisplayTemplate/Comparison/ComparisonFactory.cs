/*
 * Builds a typed comparison from a data-type tag, a comparator tag and an untyped reference value.
 * Get maps the type tag to that type's singleton and passes it to CreateComparison, which casts
 * the value through it and pairs the result with the matching comparator. The same data type
 * object goes to both the comparator and the comparison. A value that fails the cast gives null,
 * while a tag outside either enum throws ArgumentException.
 */
using System;

namespace NIRS_brineLix_App.Factories.DisplayTemplate.Comparison
{
    using NIRS_brineLix_App.Models.DisplayTemplate.Comparators;
    using NIRS_brineLix_App.Models.DisplayTemplate.Comparison;
    using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

    public class ComparisonFactory : IComparisonFactory
    {
        public IComparison Get(DataTypeIdentifier dataTypeIdentifier, ComparatorIdentifier comparatorIdentifier, object comparativeValue)
        {
            // Choosing the singleton here fixes the generic T for every branch of the helper.
            switch (dataTypeIdentifier)
            {
                case DataTypeIdentifier.Bool:
                    return CreateComparison(BoolType.Instance, comparatorIdentifier, comparativeValue);
                case DataTypeIdentifier.Float:
                    return CreateComparison(FloatType.Instance, comparatorIdentifier, comparativeValue);
                case DataTypeIdentifier.Int:
                    return CreateComparison(IntType.Instance, comparatorIdentifier, comparativeValue);
                case DataTypeIdentifier.String:
                    return CreateComparison(StringType.Instance, comparatorIdentifier, comparativeValue);
                default:
                    throw new ArgumentException($"{dataTypeIdentifier} is not a member of enum {nameof(DataTypeIdentifier)}", nameof(dataTypeIdentifier));
            }
        }

        private IComparison CreateComparison<T>(IDataType<T> dataType, ComparatorIdentifier comparatorIdentifier, object comparativeValue)
        {
            // The comparator tag is checked before any cast, so an unknown comparator throws even
            // when the value could not have been cast.
            switch (comparatorIdentifier)
            {
                case ComparatorIdentifier.EqualTo:
                    // When TryCast rejects the value, null is returned instead of an exception, so
                    // callers of Get must handle a null comparison.
                    return dataType.TryCast(comparativeValue, out T equalToValue)
                        ? new Comparison<T>(dataType, new EqualToComparator<T>(dataType), equalToValue)
                        : null;
                case ComparatorIdentifier.GreaterOrEqual:
                    return dataType.TryCast(comparativeValue, out T greaterOrEqualValue)
                        ? new Comparison<T>(dataType, new GreaterOrEqualComparator<T>(dataType), greaterOrEqualValue)
                        : null;
                case ComparatorIdentifier.GreaterThan:
                    return dataType.TryCast(comparativeValue, out T greaterThanValue)
                        ? new Comparison<T>(dataType, new GreaterThanComparator<T>(dataType), greaterThanValue)
                        : null;
                case ComparatorIdentifier.LessOrEqual:
                    return dataType.TryCast(comparativeValue, out T lessOrEqualValue)
                        ? new Comparison<T>(dataType, new LessOrEqualComparator<T>(dataType), lessOrEqualValue)
                        : null;
                case ComparatorIdentifier.LessThan:
                    return dataType.TryCast(comparativeValue, out T lessThanValue)
                        ? new Comparison<T>(dataType, new LessThanComparator<T>(dataType), lessThanValue)
                        : null;
                case ComparatorIdentifier.NotEqualTo:
                    return dataType.TryCast(comparativeValue, out T notEqualToValue)
                        ? new Comparison<T>(dataType, new NotEqualToComparator<T>(dataType), notEqualToValue)
                        : null;
                // Reached only for values outside the declared members, such as an integer cast to
                // the enum.
                default:
                    throw new ArgumentException($"{comparatorIdentifier} is not a member of enum {nameof(ComparatorIdentifier)}", nameof(comparatorIdentifier));
            }
        }
    }
}
