/*
 * Produces the display item for one result key. The label comes from the characteristics' display
 * name, the value text from formatting the raw value, and the styles from the style provider
 * applied on top of the styles passed in. Position is the non-negative slot the content provider
 * uses to order items.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public class ResultDisplayItemProvider : IResultDisplayItemProvider
    {
        private readonly IResultCharacteristics _resultCharacteristics;
        private readonly IResultStyleProvider _resultStyleProvider;

        public ResultDisplayItemProvider(int position, IResultCharacteristics resultCharacteristics, IResultStyleProvider resultStyleProvider)
        {
            Preconditions.ThrowIfIntIsNegative(position, nameof(position));
            Preconditions.ThrowIfNull(resultCharacteristics, nameof(resultCharacteristics));
            Preconditions.ThrowIfNull(resultStyleProvider, nameof(resultStyleProvider));

            Position = position;
            _resultCharacteristics = resultCharacteristics;
            _resultStyleProvider = resultStyleProvider;
        }

        public int Position { get; }

        public ResultDisplayItem GetResultDisplayItemFor(string value, ResultStyles baseResultStyles)
        {
            Preconditions.ThrowIfNull(baseResultStyles, nameof(baseResultStyles));

            string keyText = _resultCharacteristics.DisplayName;
            string valueText = _resultCharacteristics.FormatValue(value);
            // Style conditions are tested against the raw, unparsed value, not the formatted text.
            ResultStyles resultStyles = _resultStyleProvider.GetResultStylesFor(value, baseResultStyles);
            string? separator = _resultCharacteristics.Separator;

            return new ResultDisplayItem(keyText, valueText, resultStyles, separator);
        }
    }
}
