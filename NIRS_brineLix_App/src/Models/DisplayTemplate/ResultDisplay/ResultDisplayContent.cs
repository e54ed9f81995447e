/*
 * Final output of a display run: one background color for the whole result plus the ordered
 * display items. The item array must be non-null with no null elements, and it is kept by
 * reference.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public class ResultDisplayContent
    {
        public ResultDisplayContent(BackgroundColor backgroundColor, ResultDisplayItem[] resultDisplayItems)
        {
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(resultDisplayItems, nameof(resultDisplayItems));

            BackgroundColor = backgroundColor;
            ResultDisplayItems = resultDisplayItems;
        }

        public BackgroundColor BackgroundColor { get; }

        public ResultDisplayItem[] ResultDisplayItems { get; }
    }
}
