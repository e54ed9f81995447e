using System.Linq;
using NIRS_brineLix_App;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_App.Models.Scoring;

namespace NIRS_brineLix_Mobile.Models.ResultDisplay
{
    /// <summary>
    /// Shows every result that is not internal, in ordinal order, as "name: value unit"; an outlier
    /// scoring takes the outlier styles. Used where no display template gives a provider.
    /// </summary>
    public class DefaultResultDisplayContentProvider : IResultDisplayContentProvider
    {
        private readonly ResultDisplayStyle _resultStyle;
        private readonly ResultDisplayStyle _outlierStyle;

        public DefaultResultDisplayContentProvider(ResultDisplayStyle resultStyle, ResultDisplayStyle outlierStyle)
        {
            _resultStyle = resultStyle;
            _outlierStyle = outlierStyle;
        }

        public ResultDisplayContent CreateResultDisplayContent(Scoring scoring)
        {
            Preconditions.ThrowIfNull(scoring, nameof(scoring));

            ResultDisplayStyle style = scoring.IsOutlier ? _outlierStyle : _resultStyle;
            ResultDisplayItem[] items = (scoring.ScoringResultListOrderedByOrdinal ?? new System.Collections.Generic.List<ScoringResult>())
                .Where(result => !result.IsInternal)
                .Select(result => new ResultDisplayItem(result.Name ?? string.Empty, style.Key, result.ValueWithUnit, style.Value, ":"))
                .ToArray();

            return new ResultDisplayContent(style.Value.BackgroundColor, items);
        }
    }
}
