/*
 * Builds the display content for a scoring in two passes over its results. First, each style
 * condition registered under a result's name is tested against that result's value. The updates of
 * met conditions are applied, in condition position order, to a copy of the base styles, and the
 * merged value background becomes the content's background color. Second, each result with a
 * registered item provider gets a display item built on top of those merged styles and placed at
 * the provider's position; unfilled positions are dropped.
 */
using System;
using System.Linq;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using NIRS_brineLix_App.Models.Scoring;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public class ResultDisplayContentProvider : IResultDisplayContentProvider
    {
        private readonly ResultStyles _baseResultStyles;
        private readonly IResultStyleConditionsByKey _resultStyleConditionsByKey;
        private readonly IResultDisplayItemProvidersByKey _resultDisplayItemProvidersByKey;

        public ResultDisplayContentProvider(
            ResultStyles baseResultStyles, IResultStyleConditionsByKey resultStyleConditionsByKey,
            IResultDisplayItemProvidersByKey resultDisplayItemProvidersByKey)
        {
            Preconditions.ThrowIfNull(baseResultStyles, nameof(baseResultStyles));
            Preconditions.ThrowIfNull(resultStyleConditionsByKey, nameof(resultStyleConditionsByKey));
            Preconditions.ThrowIfNull(resultDisplayItemProvidersByKey, nameof(resultDisplayItemProvidersByKey));

            _baseResultStyles = baseResultStyles;
            _resultStyleConditionsByKey = resultStyleConditionsByKey;
            _resultDisplayItemProvidersByKey = resultDisplayItemProvidersByKey;
        }

        /// <summary>
        /// With no base styling, no conditions and no providers, CreateResultDisplayContent yields
        /// default styles and an empty item list.
        /// </summary>
        public static ResultDisplayContentProvider Default => new ResultDisplayContentProvider(ResultStyles.Default, ResultStyleConditionsByKey.Empty, ResultDisplayItemProvidersByKey.Empty);

        /// <exception cref="ArgumentNullException"><paramref name="scoring"/> ist <c>null</c>.</exception>
        public ResultDisplayContent CreateResultDisplayContent(Scoring.Scoring scoring)
        {
            Preconditions.ThrowIfNull(scoring, nameof(scoring));

            // Updates must be merged before items are created, because each item provider starts
            // from the merged styles.
            ResultStyleUpdates[] resultStyleUpdates = CreateResultStyleUpdatesFor(scoring);
            ResultStyles resultStyles = CreateResultStyles(resultStyleUpdates);
            ResultDisplayItem[] resultDisplayItems = CreateResultDisplayItemsFor(scoring, resultStyles);

            return new ResultDisplayContent(resultStyles.ValueStyle.BackgroundColor, resultDisplayItems);
        }

        private ResultStyleUpdates[] CreateResultStyleUpdatesFor(Scoring.Scoring scoring)
        {
            // With no conditions or no results there are no updates, and the base styles are used
            // unchanged.
            if (_resultStyleConditionsByKey.Count == 0 || scoring.ScoringResultList == null)
            {
                return Array.Empty<ResultStyleUpdates>();
            }

            // One slot per condition across all keys, indexed by condition position; slots of
            // unmet conditions stay null. If two results share a name and both meet a condition,
            // the later result's update fills that slot.
            ResultStyleUpdates?[] resultStyleUpdates = new ResultStyleUpdates[_resultStyleConditionsByKey.Count];

            foreach (ScoringResult scoringResult in scoring.ScoringResultList)
            {
                if (scoringResult.Name != null && _resultStyleConditionsByKey.TryGetConditions(scoringResult.Name, out IResultStyleConditions? conditions))
                {
                    foreach (IResultStyleCondition condition in conditions)
                    {
                        if (condition.IsConditionMetFor(scoringResult.Value))
                        {
                            resultStyleUpdates[condition.Position] = condition.ResultStyleUpdates;
                        }
                    }
                }
            }

            return resultStyleUpdates!;
        }

        private ResultStyles CreateResultStyles(ResultStyleUpdates?[] resultStyleUpdates)
        {
            // Works on a copy, so the stored base styles stay unchanged between calls.
            ResultStyles resultStyles = _baseResultStyles.DeepCopy();

            // Updates are applied in slot order, so a met condition at a higher position overrides
            // values set by lower ones, whatever order the results arrived in. Example: slots
            // [null, A, B] apply A, then B.
            foreach (ResultStyleUpdates? resultStyleUpdate in resultStyleUpdates)
            {
                if (resultStyleUpdate != null)
                {
                    resultStyles.Apply(resultStyleUpdate);
                }
            }

            return resultStyles;
        }

        private ResultDisplayItem[] CreateResultDisplayItemsFor(Scoring.Scoring scoring, ResultStyles resultStyles)
        {
            if (_resultDisplayItemProvidersByKey.Count == 0 || scoring.ScoringResultList == null)
            {
                return Array.Empty<ResultDisplayItem>();
            }

            // Slots are indexed by provider position. WhereNotNull then drops positions whose key
            // had no result and keeps the rest in position order.
            ResultDisplayItem?[] resultDisplayItems = new ResultDisplayItem[_resultDisplayItemProvidersByKey.Count];

            foreach (ScoringResult scoringResult in scoring.ScoringResultList)
            {
                if (scoringResult.Name != null && _resultDisplayItemProvidersByKey.TryGetProvider(scoringResult.Name, out IResultDisplayItemProvider? provider))
                {
                    ResultDisplayItem resultDisplayItem = provider.GetResultDisplayItemFor(scoringResult.Value, resultStyles);

                    resultDisplayItems[provider.Position] = resultDisplayItem;
                }
            }

            return resultDisplayItems.WhereNotNull().ToArray();
        }
    }
}
