/*
 * One rendered line of a result: label text, value text, their styles and an optional separator.
 * The value text and value style are required. The key style and separator may be null, for
 * example when no key style update was ever applied.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public class ResultDisplayItem
    {
        /// <exception cref="ArgumentNullException"><paramref name="keyText"/>, <paramref name="valueText"/> oder <paramref name="valueStyle"/> ist <c>null</c>.</exception>
        public ResultDisplayItem(string keyText, ResultStyle.ResultStyle? keyStyle, string valueText, ResultStyle.ResultStyle valueStyle, string? separator)
        {
            Preconditions.ThrowIfNull(keyText, nameof(keyText));
            Preconditions.ThrowIfNull(valueText, nameof(valueText));
            Preconditions.ThrowIfNull(valueStyle, nameof(valueStyle));

            KeyText = keyText;
            KeyStyle = keyStyle;
            ValueText = valueText;
            ValueStyle = valueStyle;
            Separator = separator;
        }

        /// <exception cref="ArgumentNullException"><paramref name="keyText"/>, <paramref name="valueText"/> oder <paramref name="resultStyles"/> ist <c>null</c>.</exception>
        public ResultDisplayItem(string keyText, string valueText, ResultStyles resultStyles, string? separator)
        {
            Preconditions.ThrowIfNull(keyText, nameof(keyText));
            Preconditions.ThrowIfNull(valueText, nameof(valueText));
            Preconditions.ThrowIfNull(resultStyles, nameof(resultStyles));

            KeyText = keyText;
            KeyStyle = resultStyles.KeyStyle;
            ValueText = valueText;
            ValueStyle = resultStyles.ValueStyle;
            Separator = separator;
        }

        public string KeyText { get; }

        public ResultStyle.ResultStyle? KeyStyle { get; }

        public string ValueText { get; }

        public ResultStyle.ResultStyle ValueStyle { get; }

        public string? Separator { get; }
    }
}
