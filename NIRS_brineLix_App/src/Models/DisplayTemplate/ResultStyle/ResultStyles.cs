/*
 * Mutable pair of a required value style and an optional key style. Apply changes them in place,
 * and DeepCopy builds new ResultStyle instances through the copy constructor for callers that will
 * modify them.
 */
namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyles
    {
        public ResultStyles(ResultStyle? keyStyle, ResultStyle valueStyle)
        {
            Preconditions.ThrowIfNull(valueStyle, nameof(valueStyle));

            KeyStyle = keyStyle;
            ValueStyle = valueStyle;
        }

        public static ResultStyles Default => new ResultStyles(null, new ResultStyle());

        public ResultStyle? KeyStyle { get; private set; }

        public ResultStyle ValueStyle { get; }

        public void Apply(ResultStyleUpdates resultStyleUpdates)
        {
            Preconditions.ThrowIfNull(resultStyleUpdates, nameof(resultStyleUpdates));

            if (resultStyleUpdates.KeyStyleUpdate != null)
            {
                // A key style is created only when an update targets it, so styles that never
                // receive a key update keep a null KeyStyle.
                KeyStyle ??= new ResultStyle();

                KeyStyle.Apply(resultStyleUpdates.KeyStyleUpdate);
            }

            // ValueStyle has no setter, so it is changed in place rather than replaced.
            ValueStyle.Apply(resultStyleUpdates.ValueStyleUpdate);
        }

        public ResultStyles DeepCopy()
        {
            return new ResultStyles(
                KeyStyle == null ? null : new ResultStyle(KeyStyle),
                new ResultStyle(ValueStyle));
        }
    }
}
