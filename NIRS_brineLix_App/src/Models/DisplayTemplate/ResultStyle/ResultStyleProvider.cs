/*
 * Computes the styles for one value. It copies the given base styles, applies a fixed set of
 * updates, then applies the updates of each condition the value meets. Conditions are applied in
 * enumeration order, so later met conditions override earlier ones.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyleProvider : IResultStyleProvider
    {
        private readonly ResultStyleUpdates _resultStyleUpdates;
        private readonly IResultStyleConditions _resultStyleConditions;

        public ResultStyleProvider(ResultStyleUpdates resultStyleUpdates, IResultStyleConditions resultStyleConditions)
        {
            Preconditions.ThrowIfNull(resultStyleUpdates, nameof(resultStyleUpdates));
            Preconditions.ThrowIfNull(resultStyleConditions, nameof(resultStyleConditions));

            _resultStyleUpdates = resultStyleUpdates;
            _resultStyleConditions = resultStyleConditions;
        }

        public static ResultStyleProvider Default => new ResultStyleProvider(ResultStyleUpdates.Default, ResultStyleConditions.Empty);

        public ResultStyles GetResultStylesFor(string value, ResultStyles baseResultStyles)
        {
            Preconditions.ThrowIfNull(baseResultStyles, nameof(baseResultStyles));

            // The copy is needed because the content provider passes the same merged styles to
            // every item provider; changing them here would carry one item's styling into the
            // next.
            ResultStyles resultStyles = baseResultStyles.DeepCopy();

            // Diese `Apply()`-Methode überschreibt alle vorhandenen Werte der Basisstyles, mit ihren vorhandenen Werten.
            resultStyles.Apply(_resultStyleUpdates);

            foreach (IResultStyleCondition condition in _resultStyleConditions)
            {
                if (condition.IsConditionMetFor(value))
                {
                    resultStyles.Apply(condition.ResultStyleUpdates);
                }
            }

            return resultStyles;
        }
    }
}
