/*
 * Pairs a comparison with the style updates to use when a value meets it, plus a non-negative
 * position. IsConditionMetFor passes the value straight to the comparison and returns its verdict.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.Comparison;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyleCondition : IResultStyleCondition
    {
        private readonly IComparison _comparison;

        public ResultStyleCondition(int position, IComparison comparison, ResultStyleUpdates resultStyleUpdates)
        {
            // A negative position throws before any field is set.
            Preconditions.ThrowIfIntIsNegative(position, nameof(position));
            Preconditions.ThrowIfNull(comparison, nameof(comparison));
            Preconditions.ThrowIfNull(resultStyleUpdates, nameof(resultStyleUpdates));

            _comparison = comparison;
            Position = position;
            ResultStyleUpdates = resultStyleUpdates;
        }

        public int Position { get; }

        public ResultStyleUpdates ResultStyleUpdates { get; }

        public bool IsConditionMetFor(string value)
        {
            return _comparison.Compare(value);
        }
    }
}
