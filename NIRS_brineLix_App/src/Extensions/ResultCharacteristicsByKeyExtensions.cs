/*
 * Converts a keyed collection of result characteristics into keyed display item providers,
 * building each provider from the entry's value, the builder's current position and the default
 * style, in the collection's enumeration order.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_App.Extensions
{
    public static class ResultCharacteristicsByKeyExtensions
    {
        /// <summary>
        /// Converts a <see cref="ResultCharacteristicsByKey"/> collection into a <see cref="ResultDisplayItemProvidersByKey"/>.
        /// The result style is the same for all values.
        /// </summary>
        public static ResultDisplayItemProvidersByKey ToResultDisplayItemProvidersByKey(
            this ResultCharacteristicsByKey @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            var builder = new ResultDisplayItemProvidersByKey.Builder();
            foreach (var pair in @this)
            {
                // Position is read before the Add below, so each provider gets the builder's
                // position as it stood before its own entry was added.
                var resultDisplayItemProvider = new ResultDisplayItemProvider(
                    builder.Position,
                    pair.Value,
                    ResultStyleProvider.Default);

                builder.Add(pair.Key, resultDisplayItemProvider);
            }

            return builder.Build();
        }
    }
}
