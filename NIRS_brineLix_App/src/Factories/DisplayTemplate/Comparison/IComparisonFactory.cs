/*
 * Builds a comparison from a data type, a comparator and the value to compare against; the result
 * tests string inputs.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.Comparators;
using NIRS_brineLix_App.Models.DisplayTemplate.Comparison;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Factories.DisplayTemplate.Comparison
{
    public interface IComparisonFactory
    {
        IComparison Get(DataTypeIdentifier dataTypeIdentifier, ComparatorIdentifier comparatorIdentifier, object comparativeValue);
    }
}
